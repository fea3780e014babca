using System.IO.Compression;
using PosServer.FileManager;
using PosServer.FileManager.Enums;
using Xunit;

namespace PosServer.Tests;

public sealed class FileManagerTests : IDisposable
{
    private readonly string _root = Directory.CreateTempSubdirectory("filemanager-").FullName;
    private readonly FileManagerService _files = new();

    public void Dispose() => Directory.Delete(_root, true);

    private string Write(string relativePath, string text = "x")
    {
        var path = Path.Combine(_root, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, text);
        return path;
    }

    [Fact]
    public async Task A_folder_with_files_is_archived_and_the_archive_extracts_into_a_folder_of_its_name()
    {
        Write("build/a.txt", "first");
        Write("build/b.dll", "second");
        var archive = Path.Combine(_root, "build.zip");

        Assert.True(await _files.CreateArchive(Path.Combine(_root, "build"), archive));
        using (var zip = ZipFile.OpenRead(archive))
            Assert.Equal(2, zip.Entries.Count);
        Assert.True(await _files.ExtractFiles(archive, Path.Combine(_root, "out")));

        var extracted = Directory.GetFiles(Path.Combine(_root, "out", "build"), "*", SearchOption.AllDirectories);
        Assert.Equal("first", File.ReadAllText(extracted.Single(f => f.EndsWith("a.txt"))));
        Assert.Equal("second", File.ReadAllText(extracted.Single(f => f.EndsWith("b.dll"))));
    }

    [Fact]
    public async Task Nothing_is_archived_or_extracted_from_what_is_missing_or_empty_and_a_failed_archive_is_removed()
    {
        var archive = Path.Combine(_root, "none.zip");
        Assert.False(await _files.CreateArchive(Path.Combine(_root, "missing"), archive));
        Directory.CreateDirectory(Path.Combine(_root, "empty"));
        Assert.False(await _files.CreateArchive(Path.Combine(_root, "empty"), archive));
        Assert.False(File.Exists(archive));
        Assert.False(await _files.ExtractFiles(archive, Path.Combine(_root, "out")));

        Write("broken/a.txt");
        File.CreateSymbolicLink(Path.Combine(_root, "broken", "gone.txt"), Path.Combine(_root, "nowhere.txt"));
        await Assert.ThrowsAsync<FileNotFoundException>(() => _files.CreateArchive(Path.Combine(_root, "broken"), archive));
        Assert.False(File.Exists(archive));
    }

    [Fact]
    public async Task Files_are_removed_by_extension_by_full_path_or_by_part_of_the_path()
    {
        var log = Write("logs/day.log");
        var text = Write("logs/day.txt");
        var keep = Write("logs/keep.json");
        var catalog = Write("logs/catalog.json");

        await _files.RemoveFiles(Path.Combine(_root, "missing"), ".log", NameType.Extension);
        await _files.RemoveFiles(Path.Combine(_root, "logs"), ".log", NameType.Extension);
        Assert.False(File.Exists(log));
        Assert.True(File.Exists(text));

        await _files.RemoveFiles(Path.Combine(_root, "logs"), "day.txt", NameType.Full);
        Assert.True(File.Exists(text));
        await _files.RemoveFiles(Path.Combine(_root, "logs"), text, NameType.Full);
        Assert.False(File.Exists(text));

        await _files.RemoveFiles(Path.Combine(_root, "logs"), "catal", NameType.Partial);
        Assert.False(File.Exists(catalog));
        Assert.True(File.Exists(keep));
    }

    [Fact]
    public async Task Folders_are_removed_with_their_content_by_full_path_or_by_part_of_the_path()
    {
        Write("updates/1.0.0/app.dll");
        Write("updates/1.0.1/app.dll");
        Write("updates/current/app.dll");
        var updates = Path.Combine(_root, "updates");

        await _files.RemoveFolder(Path.Combine(_root, "missing"), "1.0", NameType.Partial);
        await _files.RemoveFolder(updates, "1.0.0", NameType.Full);
        await _files.RemoveFolder(updates, "current", NameType.Extension);
        Assert.Equal(3, Directory.GetDirectories(updates).Length);

        await _files.RemoveFolder(updates, Path.Combine(updates, "current"), NameType.Full);
        Assert.False(Directory.Exists(Path.Combine(updates, "current")));
        await _files.RemoveFolder(updates, "1.0.", NameType.Partial);
        Assert.Empty(Directory.GetDirectories(updates));
    }

    [Fact]
    public async Task A_folder_is_renamed_only_when_it_exists_and_the_new_name_is_free()
    {
        Write("old/app.dll", "app");
        Write("taken/app.dll");
        Assert.False(await _files.TryRenameFolder(Path.Combine(_root, "missing"), Path.Combine(_root, "new")));
        await Assert.ThrowsAsync<IOException>(() => _files.TryRenameFolder(Path.Combine(_root, "old"), Path.Combine(_root, "taken")));

        Assert.True(await _files.TryRenameFolder(Path.Combine(_root, "old"), Path.Combine(_root, "new")));
        Assert.False(Directory.Exists(Path.Combine(_root, "old")));
        Assert.Equal("app", File.ReadAllText(Path.Combine(_root, "new", "app.dll")));
    }
}
