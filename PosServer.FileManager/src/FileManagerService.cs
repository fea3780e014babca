/*
 * Archives, extracts, deletes and renames files and folders on the local disk through a service
 * that holds no state between calls, so its methods may be called in any order. The async methods
 * never await, so each runs synchronously and returns an already completed task. The deletion
 * methods scan only the immediate children of the given folder and test the NameType rule against
 * each child's full path.
 */
using System.IO.Compression;
using PosServer.FileManager.Enums;
using PosServer.FileManager.Interfaces;

namespace PosServer.FileManager;

public class FileManagerService : IFileManagerService, IDisposable
{
    #region Public and private methods

    public async Task<bool> CreateArchive(string directoryPath, string archiveFullName)
    {
        try
        {
            // An absent or file-less directory yields false without creating the archive.
            if (!Directory.Exists(directoryPath)) return false;
            var directoryName = Path.GetFileName(directoryPath);
            // Only top-level files are archived; subdirectories are skipped.
            var directoryFiles = Directory.GetFiles(directoryPath);
            if (directoryFiles.Length == 0) return false;


            using (var fileStream = new FileStream(archiveFullName, FileMode.Create))
            {
                using (var archive = new ZipArchive(fileStream, ZipArchiveMode.Create))
                {
                    foreach (var name in directoryFiles)
                    {
                        // Entries sit under the source folder's name, so C:\data\day1\a.txt
                        // becomes day1/a.txt.
                        var entry = archive.CreateEntry(directoryName + "/" + Path.GetFileName(name));
                        using (var entryStream = entry.Open())
                        {
                            using (var originalFileStream = new FileStream(name, FileMode.Open))
                            {
                                originalFileStream.CopyTo(entryStream);
                            }
                        }
                    }

                    return true;
                }
            }
        }
        catch (Exception)
        {
            // Removes the partly written archive before rethrowing, so a failure leaves no
            // truncated file behind.
            File.Delete(archiveFullName);
            throw;
        }
    }

    public void Dispose()
    {
    }

    public async Task<bool> ExtractFiles(string fullPathToArchive, string extractPath)
    {
        if (!File.Exists(fullPathToArchive)) return false;

        var archiveName = Path.GetFileName(fullPathToArchive);
        // Extracts into a subfolder named after the archive with every ".zip" removed:
        // /in/day1.zip and /out give /out/day1.
        var fullExtractPath = Path.Combine(extractPath, archiveName.Replace(".zip", string.Empty));

        using (var archive = ZipFile.Open(fullPathToArchive, ZipArchiveMode.Read))
        {
            archive.ExtractToDirectory(fullExtractPath);
            return true;
        }
    }


    /// <summary>
    /// Удаление всех файлов по шаблону/расширению/полному имени файла в указанной папке
    /// </summary>
    /// <param name="folderPath">Папка с файлами</param>
    /// <param name="name">Имя файла/шаблон/расширение</param>
    /// <param name="nameType">Тип проверки: по полному имени/шаблону/расширению</param>
    public async Task RemoveFiles(string folderPath, string name, NameType nameType)
    {
        if (!Directory.Exists(folderPath)) return;
        var files = Directory.GetFiles(folderPath);

        foreach (var file in files)
        {
            // name is compared with the full path, so Full matches only when name is a complete
            // path, and Extension is a plain suffix test.
            if (nameType == NameType.Extension && file.EndsWith(name))
                File.Delete(file);
            if (nameType == NameType.Full && file.Equals(name))
                File.Delete(file);
            if (nameType == NameType.Partial && file.Contains(name))
                File.Delete(file);
        }
    }

    public async Task RemoveFolder(string path, string name, NameType nameType)
    {
        if (!Directory.Exists(path)) return;

        var directories = Directory.GetDirectories(path);
        // Deletes matching immediate subfolders with all their contents; Extension matches nothing
        // here.
        foreach (var directory in directories)
        {
            if (nameType == NameType.Full && directory.Equals(name))
                Directory.Delete(directory, true);
            if (nameType == NameType.Partial && directory.Contains(name))
                Directory.Delete(directory, true);
        }
    }

    /// <summary>
    /// Переименование папки
    /// </summary>
    public async Task<bool> TryRenameFolder(string sourceFolderName, string destFolderName)
    {
        if (!Directory.Exists(sourceFolderName)) return false;
        Directory.Move(sourceFolderName, destFolderName);
        // Success is judged by whether the destination exists after the move.
        return Directory.Exists(destFolderName);
    }

    #endregion
}
