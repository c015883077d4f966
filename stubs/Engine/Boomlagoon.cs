// Stand-in for the Boomlagoon JSON plug-in: the scripts name its namespace and use nothing in it.
namespace Boomlagoon.JSON
{
    internal static class Namespace { }
}
