/// <summary>
/// Namespace of the studio's shared helpers, imported by the dialogs; none of them is needed here.
/// </summary>
namespace StationDevelop
{
}
