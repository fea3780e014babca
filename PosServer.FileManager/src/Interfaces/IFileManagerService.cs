using PosServer.FileManager.Enums;

namespace PosServer.FileManager.Interfaces;

public interface IFileManagerService
{
    /// <summary>
    /// Создание архива с указанной директории
    /// </summary>
    Task<bool> CreateArchive(string directoryPath, string archiveFullName);

    /// <summary>
    /// Переименование папки
    /// </summary>
    Task<bool> TryRenameFolder(string sourceFolderName, string destFolderName);

    /// <summary>
    /// Extracts into a subfolder of extractPath named after the archive without ".zip"; returns
    /// false only when the archive file does not exist.
    /// </summary>
    Task<bool> ExtractFiles(string fullPathToArchive, string extractPath);

    /// <summary>
    /// Удаление папки по шаблону/полному имени
    /// </summary>
    Task RemoveFolder(string path, string name, NameType nameType);

    /// <summary>
    /// Удаление всех файлов по шаблону/расширению/полному имени файла в указанной папке
    /// </summary>
    /// <param name="folderPath">Папка с файлами</param>
    /// <param name="name">Имя файла/шаблон/расширение</param>
    /// <param name="nameType">Тип проверки: по полному имени/шаблону/расширению</param>
    Task RemoveFiles(string folderPath, string name, NameType nameType);
}
