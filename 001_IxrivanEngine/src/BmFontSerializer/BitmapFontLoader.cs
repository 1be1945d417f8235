using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace BmFontSerializer
{
    /// <summary>
    /// XmlAttribute makes XmlSerializer read id and file as attributes of the page element, not as
    /// child elements.
    /// </summary>
    [Serializable]
    public class FontPage
    {
        [XmlAttribute("id")]
        public int ID { get; set; }

        [XmlAttribute("file")]
        public string File { get; set; }
    }

    /// <summary>
    /// One glyph entry. Every property maps to a lowercase XML attribute, so attribute names in the
    /// file must match exactly.
    /// </summary>
    [Serializable]
    public class FontChar
    {
        [XmlAttribute("id")]
        public int ID { get; set; }

        [XmlAttribute("x")]
        public int X { get; set; }

        [XmlAttribute("y")]
        public int Y { get; set; }

        [XmlAttribute("width")]
        public int Width { get; set; }

        [XmlAttribute("height")]
        public int Height { get; set; }

        [XmlAttribute("xoffset")]
        public int XOffset { get; set; }

        [XmlAttribute("yoffset")]
        public int YOffset { get; set; }

        [XmlAttribute("xadvance")]
        public int XAdvance { get; set; }

        [XmlAttribute("page")]
        public int Page { get; set; }

        /// <summary>
        /// The XML attribute is named chnl, though the property is Channel.
        /// </summary>
        [XmlAttribute("chnl")]
        public int Channel { get; set; }

        /// <summary>
        /// Draw scale of the glyph against its size on the page; 1 when the file gives none, so
        /// fonts of several sizes can share one page.
        /// </summary>
        [XmlAttribute("scaleX")]
        public float ScaleX { get; set; } = 1f;

        [XmlAttribute("scaleY")]
        public float ScaleY { get; set; } = 1f;

        /// <summary>
        /// A copy of the glyph drawn at the given scale.
        /// </summary>
        public FontChar Scaled(float scale)
        {
            var copy = (FontChar)MemberwiseClone();
            copy.ScaleX = ScaleX * scale;
            copy.ScaleY = ScaleY * scale;
            return copy;
        }
    }

    /// <summary>
    /// Pairs two character ids, First then Second, with an integer Amount.
    /// </summary>
    [Serializable]
    public class FontKerning
    {
        [XmlAttribute("first")]
        public int First { get; set; }

        [XmlAttribute("second")]
        public int Second { get; set; }

        [XmlAttribute("amount")]
        public int Amount { get; set; }
    }

    /// <summary>
    /// The &lt;info&gt; element: the face the font was made from.
    /// </summary>
    [Serializable]
    public class FontInfo
    {
        [XmlAttribute("face")]
        public string Face { get; set; }

        [XmlAttribute("size")]
        public int Size { get; set; }
    }

    /// <summary>
    /// The &lt;common&gt; element: line metrics, drawn size (the glyph scale applied), and the page
    /// size.
    /// </summary>
    [Serializable]
    public class FontCommon
    {
        [XmlAttribute("lineHeight")]
        public int LineHeight { get; set; }

        [XmlAttribute("base")]
        public int Base { get; set; }

        [XmlAttribute("scaleW")]
        public int ScaleW { get; set; }

        [XmlAttribute("scaleH")]
        public int ScaleH { get; set; }

        [XmlAttribute("pages")]
        public int Pages { get; set; }
    }

    /// <summary>
    /// Reads a BMFont description in its XML form.
    /// </summary>
    public class FontLoader
    {
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(FontFile));

        /// <summary>
        /// fileName is kept in FontFile.FileName; the page files are named relative to it.
        /// </summary>
        public static FontFile Load(Stream stream, string fileName)
        {
            var fontFile = (FontFile)s_serializer.Deserialize(stream);
            fontFile.FileName = fileName;
            return fontFile;
        }
    }
}
