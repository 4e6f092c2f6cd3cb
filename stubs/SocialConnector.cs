// Stand-in for the SocialConnector plug-in: the phone's share sheet is not rebuilt; this prints
// what would be shared and whether the image file exists. Not the plug-in's own code.
using System.IO;
using UnityEngine;

namespace SocialConnector
{
    public class SocialConnector
    {
        public static void Share(string text, string url, string textureUrl)
        {
            Engine.Print("share: " + text.Replace("\n", " ").Trim() + " | " + url + " | " + textureUrl + (File.Exists(textureUrl) ? " (image exists)" : " (no image)"));
        }
    }
}
