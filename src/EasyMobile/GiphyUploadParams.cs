/*
 * Carries one Giphy upload's image source, tags, post URL and hidden flag.
 */
using UnityEngine;

namespace EasyMobile
{
    public struct GiphyUploadParams
    {
        public string localImagePath;
        public string sourceImageUrl;
        public string tags;
        public string sourcePostUrl;
        public bool isHidden;
    }
}
