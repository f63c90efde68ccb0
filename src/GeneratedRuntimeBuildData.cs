/// <summary>
/// Exposes one public static, non-constant integer version code that any code can read or change.
/// </summary>
public class GeneratedRuntimeBuildData
{
    public static int BUNDLE_VERSION_CODE = 112;
}
