using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Services.Schedule;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Services.Economy
{
    /// <summary>
    /// Tells the menus when the bank's coins or tickets change, whoever changes them: it looks at
    /// PMApplication.StoreData at each update of the game and raises MoneyChanged (the new total and
    /// the change) and TicketsChanged (the new number).
    /// </summary>
    public class MoneyManagerService
    {
        private static MoneyManagerService _instance;

        private readonly SchedulerService _scheduler;
        private int _coins;
        private int _tickets;

        private MoneyManagerService()
        {
            _scheduler = GE.SchedulerService;
            _coins = PMApplication.StoreData.Coins;
            _tickets = PMApplication.StoreData.Tickets;
            _scheduler.AddLooped(TimeSpan.Zero, 0, _CheckBank);
        }

        /// <summary>
        /// The service of the running game's scheduler; a game started anew gets its own.
        /// </summary>
        public static MoneyManagerService Instance
        {
            get
            {
                if (_instance == null || _instance._scheduler != GE.SchedulerService)
                    _instance = new MoneyManagerService();
                return _instance;
            }
        }

        public event Action<int, int> MoneyChanged = delegate { };

        public event Action<int> TicketsChanged = delegate { };

        private void _CheckBank()
        {
            var bank = PMApplication.StoreData;
            if (bank.Coins != _coins)
            {
                var delta = bank.Coins - _coins;
                _coins = bank.Coins;
                MoneyChanged(_coins, delta);
            }
            if (bank.Tickets != _tickets)
            {
                _tickets = bank.Tickets;
                TicketsChanged(_tickets);
            }
        }
    }
}
