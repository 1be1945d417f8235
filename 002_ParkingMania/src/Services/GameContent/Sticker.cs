/*
 * Base for book stickers: each carries an image, a number and an opened flag, and each subclass
 * decides in GiveAward what opening it grants.
 */
using System;
using Microsoft.Xna.Framework;
using Ixrivan.Engine;

namespace ParkingMania.Services.GameContent
{
    public abstract partial class Sticker : IComparable {
        string _imageName;
        int _number;
        bool _isOpened;
        StickerType _type;
        BigSticker _bigSticker;

        public abstract void GiveAward();

        public Sticker(string imageName, StickerType type) {
            _imageName = imageName;
            _type = type;
        }
        /// <summary>
        /// Pieces of a big sticker use this form; the two-argument form leaves Number at 0.
        /// </summary>
        public Sticker(string imgName, int number, StickerType type) : this(imgName, type) {
            _number = number;
        }
       
        public string ImageName { get { return _imageName; } private set { _imageName = value; } }
        public Vector2 ImagePosition { set; get; }
        public int Number { get { return _number; } private set { _number = value; } }
        public virtual bool IsOpened { set { _isOpened = value; } get { return _isOpened; } }
        public StickerType Type { get { return _type; } private set { _type = value; } }
        public BigSticker BigSticker { set { _bigSticker = value; } get { return _bigSticker; } }

        /// <summary>
        /// Orders the pieces of a big sticker by number.
        /// </summary>
        public int CompareTo(object obj) {
            // obj must be a Sticker, or the cast throws InvalidCastException; equal numbers
            // compare as 0, leaving their relative order to List.Sort.
            return _number.CompareTo(((Sticker)obj)._number);
        }
    }
}
