using System.Collections.Generic;
using System.Xml.Serialization;

namespace BmFontSerializer
{
	/// <summary>
	/// Root &lt;font&gt; element of a bitmap-font description. Info, common, pages, chars and
	/// kernings map to child elements.
	/// </summary>
	[XmlRoot("font")]
	[System.Serializable]
	public class FontFile
	{
		public FontFile()
		{
		}

		[XmlElement("info")]
		public FontInfo Info { get; set; }

		[XmlElement("common")]
		public FontCommon Common { get; set; }

		[XmlArray("pages")]
		[XmlArrayItem("page")]
		public List<FontPage> Pages { get; set; }

		[XmlArray("chars")]
		[XmlArrayItem("char")]
		public List<FontChar> Chars { get; set; }

		[XmlArray("kernings")]
		[XmlArrayItem("kerning")]
		public List<FontKerning> Kernings { get; set; }

		/// <summary>
		/// The file the description was read from; it is not part of the file.
		/// </summary>
		[XmlIgnore]
		public string FileName { get; set; }

		/// <summary>
		/// Private, so XmlSerializer neither reads nor writes it.
		/// </summary>
		Dictionary<int, int> _kernings = new Dictionary<int, int>();
	}
}
