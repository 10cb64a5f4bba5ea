// Stand-in for the DOTween library: the namespace only, since src/ imports it and uses none of it.
namespace DG.Tweening
{
    internal static class Placeholder { }
}
