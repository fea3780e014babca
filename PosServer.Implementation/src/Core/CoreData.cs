/*
 * Builds paths under the application base directory for the UI files, log file and entities
 * database, and holds fixed strings, including the one WebsocketHandler appends to a machine name
 * when it computes an expected sign.
 */
using System;

namespace PosServer.Implementation.Core;

public class CoreData
{
    private static readonly string _posDir = AppDomain.CurrentDomain.BaseDirectory;

    internal static string UiPath => $"{_posDir}/implementation/wwwroot/";
    internal static string LogsFullName => $"{_posDir}/Logs/FullLog_.log";
    internal static string DbFullName => $"{_posDir}/EntitiesStorage/Entities/entities.db";
    internal static string CheckString => "CHECK_STRING_PLACEHOLDER";
    internal static string ShortProjectName => "Implementation";
}
