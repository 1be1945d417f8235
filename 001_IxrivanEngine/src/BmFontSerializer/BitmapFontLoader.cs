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

    public class FontLoader
    {
    }
}
