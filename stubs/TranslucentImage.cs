// Stand-in for the Translucent Image asset (LeTai.Asset.TranslucentImage): an image that blurs what
// the source it names sees. Nothing is drawn here; the image holds its source.
using UnityEngine;

namespace LeTai.Asset.TranslucentImage
{
    public class TranslucentImageSource : MonoBehaviour { }

    public class TranslucentImage : Behaviour
    {
        public TranslucentImageSource source;
    }
}
