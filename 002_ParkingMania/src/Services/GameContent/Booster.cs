using System;
using System.Collections.Generic;
using System.Linq;
using Ixrivan.Engine;

namespace ParkingMania.Services.GameContent
{
    public class Booster
    {
        BoosterType _type;

        static readonly Random _random = new Random();

        public Booster(BoosterType type) {
            _type = type;
            BoosterImageName = GCS.StickerBookService.GetBoosterInfo(type).Image;
        }

        public List<Sticker> Stickers { private set; get; }
        public string BoosterImageName { get; }

        /// <summary>
        /// Draws the booster's stickers: pieces of the book not stuck yet, of the booster's car
        /// type (any car type for General, Special and Any), or, by the consumable chance and when
        /// no piece is left, a consumable. A Health booster holds consumables only.
        /// </summary>
        public void Generate() {
            var book = GCS.StickerBookService;
            var info = book.GetBoosterInfo(_type);
            var pieces = book.BigStickers.SelectMany(b => b.Stickers)
                .Where(s => !s.IsOpened && _type != BoosterType.Health && _IsOfType(s.Type)).ToList();
            Stickers = new List<Sticker>();
            for (int i = 0; i < info.StickersNum; i++) {
                if (pieces.Count > 0 && _random.Next(100) >= book.ConsumableChance) {
                    var piece = pieces[_random.Next(pieces.Count)];
                    pieces.Remove(piece);
                    Stickers.Add(piece);
                }
                else
                    Stickers.Add(book.CreateConsumable(_random));
            }
        }

        public void GiveAward() {
            Stickers.ForEach(s => s.GiveAward());
        }

        bool _IsOfType(StickerType type) {
            switch (_type) {
                case BoosterType.General:
                case BoosterType.Special:
                case BoosterType.Any:
                    return true;
                default:
                    return type.ToString() == _type.ToString();
            }
        }
   }
}
