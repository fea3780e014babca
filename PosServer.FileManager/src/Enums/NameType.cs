/*
 * Chooses how a given name is matched against file or folder paths.
 */
namespace PosServer.FileManager.Enums;

public enum NameType
{
    Full = 0,
    Partial = 1,
    Extension = 2
}
