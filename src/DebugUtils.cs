/*
 * Slices a class name and a line number out of the current stack trace.
 */
using UnityEngine;

public class DebugUtils
{
    public static void GetParentClassAndLine(out string className, out int classLine)
    {
        string stackTrace = StackTraceUtility.ExtractStackTrace();

        string[] splitLines = stackTrace.Split('\n');

        string line = splitLines[splitLines.Length - 2];

        int slashIndex = line.LastIndexOf('\\');
        int dpIndex = line.LastIndexOf(':');

        // Uses the second-to-last trace line; a line ending in "\Foo.cs:42)" gives "Foo" and 42.
        className = line.Substring(slashIndex + 1, line.LastIndexOf('.') - slashIndex - 1);
        classLine = int.Parse(line.Substring(dpIndex + 1, line.LastIndexOf(')') - dpIndex - 1));
    }
}
