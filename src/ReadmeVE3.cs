/*
 * Stores readme asset data: icon, title, a layout flag, and serializable sections, each with a
 * heading, text and link.
 */
using UnityEngine;

public class ReadmeVE3 : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [System.Serializable]
    public class Section
    {
        public string heading;
        public string text;
        public string linkText;
        public string url;
    }
}
