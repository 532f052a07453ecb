// Stand-in for EasyTouch: the scripts import its namespace and use none of its types; the one internal type
// only makes the namespace exist.
namespace HedgehogTeam.EasyTouch
{
    internal static class NamespaceMarker { }
}
