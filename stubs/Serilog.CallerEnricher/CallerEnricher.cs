// Stands in for the `Enrich.WithCaller(bool, int)` enricher the module was built with (no served package has it):
// adds CallerMemberName, CallerLineNumber and, on request, CallerFilePath taken from the stack.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Serilog;

/// <summary>Adds the WithCaller enricher to a logger configuration.</summary>
public static class CallerEnricherExtensions
{
    /// <summary>Enriches each event with the calling method and line, skipping Serilog's frames and then skipFrames wrapper frames.</summary>
    public static LoggerConfiguration WithCaller(this LoggerEnrichmentConfiguration enrichmentConfiguration, bool includeFileInfo, int skipFrames)
    {
        ArgumentNullException.ThrowIfNull(enrichmentConfiguration);
        return enrichmentConfiguration.With(new CallerEnricher(includeFileInfo, skipFrames));
    }
}

/// <summary>Finds the logging call's caller on the stack.</summary>
internal sealed class CallerEnricher(bool includeFileInfo, int skipFrames) : ILogEventEnricher
{
    private static readonly ConcurrentDictionary<(MethodBase Method, MethodBase Target), bool> CallCache = new();

    public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
    {
        var frames = new StackTrace(1, true).GetFrames();
        var index = 0;
        while (index < frames.Length && IsSerilogFrame(frames[index]))
            index++;
        // A wrapper the JIT inlined into its caller has no frame of its own, so a frame is skipped as a
        // wrapper only while it calls Serilog or the wrapper skipped before it; otherwise it is the caller.
        MethodBase wrapped = null;
        for (var skipped = 0; skipped < skipFrames && index < frames.Length; skipped++, index++)
        {
            var method = frames[index].GetMethod();
            if (!Calls(method, wrapped))
                break;
            wrapped = method;
        }
        if (index >= frames.Length)
            return;

        var frame = frames[index];
        logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("CallerMemberName", MemberName(frame.GetMethod())));
        logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("CallerLineNumber", frame.GetFileLineNumber()));
        if (includeFileInfo)
            logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty("CallerFilePath", frame.GetFileName()));
    }

    /// <summary>Whether the method's IL calls the given method (or, when null, any Serilog method); cached per pair.</summary>
    private static bool Calls(MethodBase method, MethodBase target)
    {
        if (method == null)
            return false;
        return CallCache.GetOrAdd((method, target), key =>
        {
            var il = key.Method.GetMethodBody()?.GetILAsByteArray() ?? [];
            var typeArguments = key.Method.DeclaringType?.IsGenericType == true ? key.Method.DeclaringType.GetGenericArguments() : null;
            var methodArguments = key.Method.IsGenericMethod ? key.Method.GetGenericArguments() : null;
            for (var i = 0; i + 4 < il.Length; i++)
            {
                // call (0x28) / callvirt (0x6F) followed by a MethodDef, MemberRef or MethodSpec token.
                if ((il[i] != 0x28 && il[i] != 0x6F) || il[i + 4] is not (0x06 or 0x0A or 0x2B))
                    continue;
                MethodBase callee;
                try
                {
                    callee = key.Method.Module.ResolveMethod(BitConverter.ToInt32(il, i + 1), typeArguments, methodArguments);
                }
                catch (Exception)
                {
                    continue;
                }
                if (key.Target == null
                        ? IsSerilogType(callee.DeclaringType)
                        : callee == key.Target || (callee.Name == key.Target.Name && callee.DeclaringType?.IsAssignableFrom(key.Target.DeclaringType) == true))
                    return true;
            }
            return false;
        });
    }

    /// <summary>A frame of Serilog itself (its core, sinks or this enricher), or one without a method.</summary>
    private static bool IsSerilogFrame(StackFrame frame)
    {
        return frame.GetMethod() == null || IsSerilogType(frame.GetMethod().DeclaringType);
    }

    /// <summary>A type in the Serilog namespace or below it.</summary>
    private static bool IsSerilogType(Type type)
    {
        var ns = type?.Namespace;
        return ns == "Serilog" || ns?.StartsWith("Serilog.", StringComparison.Ordinal) == true;
    }

    /// <summary>The source method's name: "&lt;Name&gt;d__5.MoveNext" (async), "&lt;Name&gt;b__0_1" (lambda) and the like become "Name".</summary>
    private static string MemberName(MethodBase method)
    {
        if (method == null)
            return null;
        var name = method.Name;
        if (name == "MoveNext" && method.DeclaringType?.Name.StartsWith('<') == true)
            name = method.DeclaringType.Name;
        while (name.Length > 1 && name[0] == '<')
        {
            var depth = 0;
            var end = 0;
            for (; end < name.Length; end++)
            {
                depth += name[end] == '<' ? 1 : name[end] == '>' ? -1 : 0;
                if (depth == 0)
                    break;
            }
            if (end <= 1 || end >= name.Length)
                break;
            name = name.Substring(1, end - 1);
        }
        return name;
    }
}
