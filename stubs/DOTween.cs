// Stand-in for the DOTween library (DG.Tweening): the game's scripts import it and call nothing in
// it, so the namespace only has to exist for them to build here.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
