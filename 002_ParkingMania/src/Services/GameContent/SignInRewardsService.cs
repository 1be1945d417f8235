/*
 * Runs the chain of sign-in rewards. The list comes from GCSContentLoader.DailyRewards, only one
 * reward can be given per day, and a current index walks the list. Once every reward has been
 * given, the index returns to 0, the list is loaded again and SignInRewardsGenerated fires. Init
 * must run before OnLoad, which marks the saved number of rewards as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania.Services.SaveGame;
using Fuse;
using ParkingMania.Services.Data;

namespace ParkingMania.Services.GameContent
{
    public class SignInRewardsService : ISaveable
    {
        /// <summary>
        /// Index of the next reward to give. It is saved and restored, and goes back to 0 once the
        /// whole list has been given.
        /// </summary>
        int _currentRewardIndex;

        public List<Reward> Rewards;

        /// <summary>
        /// Starts as an empty delegate, so raising the event with no subscriber does nothing.
        /// </summary>
        private Action _currentSignInRewardsGenerated = delegate { };
        
        public event Action SignInRewardsGenerated
        {
            add
            {
                _currentSignInRewardsGenerated += value;
            }
            remove
            {
                _currentSignInRewardsGenerated -= value;
            }
        }

        public Reward CurrentReward
        {
            get
            {
                return Rewards[_currentRewardIndex];
            }
        }

        public int GivenRewardsNum
        {
            get
            {
                return Rewards.Count(x => x.IsGiven);
            }
        }

        public bool IsCurrentRewardGiven
        {
            get
            {
                return CurrentReward.IsGiven;
            }
        }

        public SignInRewardsService()
        {
        }

        /// <summary>
        /// One reward a day: set when the reward of the day is given, cleared by a new day.
        /// </summary>
        public bool IsTodayRewardGiven { get; private set; }

        public void NewDay()
        {
            IsTodayRewardGiven = false;
        }

        public void Init()
        {
            Rewards = new List<Reward>();
            _InitRewards();
        }

        void _InitRewards()
        {
            Rewards = GCSContentLoader.DailyRewards;
        }

        public void Generate()
        {
            // Reloads only when the list is empty; a filled list is kept as it is.
            if (Rewards.Count == 0)
            {
                _InitRewards();
            }
        }

        public void GiveReward(Reward r)
        {
            // The slot at the current index is marked as given, but Give is called on the
            // argument, which need not be that slot.
            Rewards[_currentRewardIndex].IsGiven = true;
            _currentRewardIndex += 1;
            IsTodayRewardGiven = true;
            r.Give();

            _WipeProgress();
        }

        void _WipeProgress()
        {
            // With 7 rewards, the chain restarts once all 7 are marked as given, right after the
            // seventh GiveReward.
            if (GivenRewardsNum == Rewards.Count)
            {
                _currentRewardIndex = 0;
                _InitRewards();
                if (_currentSignInRewardsGenerated != null)
                {
                    _currentSignInRewardsGenerated();
                }
            }
        }

        #region ********************* ISaveable Implementation *********************

        /// <summary>
        /// The rewards before the restored index are the ones given.
        /// </summary>
        public void OnLoad(ILoader loader)
        {
            _currentRewardIndex = loader.Load(SaveKeys.DailyRewardCurIndex, 0);
            // Assumes the list is already filled. Every reward before the restored index is marked
            // as given.
            for (int i = 0; i < _currentRewardIndex; i++)
                Rewards[i].IsGiven = true;
            // This flag is stored under a literal key, not a SaveKeys constant.
            IsTodayRewardGiven = loader.Load("IsTodayRewardGiven", false);
        }

        public void OnSave(ISaver saverLocal, ISaver saverServer)
        {
            // Only the local saver is written; saverServer receives nothing from this service.
            saverLocal.SynchronizeSave(SaveKeys.DailyRewardCurIndex, _currentRewardIndex);
            saverLocal.Save("IsTodayRewardGiven", IsTodayRewardGiven);
        }

        #endregion
    }
}
