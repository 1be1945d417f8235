/*
 * A large sticker assembled from numbered pieces, which counts as opened when every one of its
 * pieces is.
 */
using System.Collections.Generic;

namespace ParkingMania.Services.GameContent
{
    public class BigSticker
    {
        public List<Sticker> Stickers;
        public BigStickerSize Size;

        /// <summary>
        /// Any size other than FourPieces leaves Size at TwoPieces.
        /// </summary>
        public BigSticker(BigStickerSize size = BigStickerSize.TwoPieces){
            Stickers = new List<Sticker>();
            Size = BigStickerSize.TwoPieces;

            switch(size) {
                case BigStickerSize.TwoPieces :
                    break;
                case BigStickerSize.FourPieces:
                    this.Size = size;
                    break;
            }
        }

        public bool IsOpened {
            // TrueForAll returns true for an empty list, so a big sticker without pieces reports
            // that it is opened.
            get { return Stickers.TrueForAll(s => s.IsOpened == true); }
        }

        public StickerType Type { get; set; }

        public string ImageName { get; set; }

        public void AddSticker(Sticker s) {
            Stickers.Add(s);
            // Keeps the pieces ordered by Number through Sticker.CompareTo, and sets the
            // back-reference so a piece can reach its big sticker.
            Stickers.Sort();
            s.BigSticker = this;
        }
    }
}
