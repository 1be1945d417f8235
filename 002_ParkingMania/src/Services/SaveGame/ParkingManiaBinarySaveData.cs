/*
 * Reads an older binary save into a plain holder of per-level and overall progress. ReadMainData
 * reads a version tag and maps it to a reader number. It then reads levels, stats, the beep flag,
 * purchases and ads in that fixed order, and the stream must hold its fields in exactly that
 * order. Every version runs the same steps; inside them the reader number decides whether money, a
 * third level pack or a rare ad interval is present. The result stays in the static SaveData until
 * the next call.
 */
using System.IO;
using System.Collections.Generic;

namespace ParkingMania.Services.SaveGame
{
	internal class ParkingManiaBinarySaveData
	{
        /// <summary>
        /// Static, so MaxLevelsNum reports the size given to the last holder built, whichever
        /// instance it is read from.
        /// </summary>
        private static int _maxLevelsNum;

		/// <summary>
		/// Each per-level array has maxLevelsNum entries, indexed by level.
		/// </summary>
		public uint[] levelStars;
		public uint[] levelMoney;
		public uint coinsCount;
		public uint parkedTrailersCount;
		public uint carsCollideCount;
		public bool[] levelPassed;
		public bool[] levelMedal;

		public bool hasBeep;
		public bool hasGoldenCar;

		public bool hasLevelPack1;
		public bool hasLevelPack2;
		public bool hasLevelPack3;

		public int extraLivesNum;

		public bool isAdsStopped;
		public int adShowInterval;
		public int adShowIntervalRare;
		public uint adShowTime;
        public bool isFlurryEnabled;
        public bool isTermsSDKShown;

        public ParkingManiaBinarySaveData(int maxLevelsNum)
		{
            _maxLevelsNum = maxLevelsNum;
			levelStars = new uint[maxLevelsNum];
			levelMoney = new uint[maxLevelsNum];
			levelPassed = new bool[maxLevelsNum];
			levelMedal = new bool[maxLevelsNum];
		}

        public int MaxLevelsNum { get { return _maxLevelsNum; } }
	}

	internal static class ParkingManiaBinarySaveReader
	{
        private static int _maxLevelsNum;

        private static int _readerVersion;

		/// <summary>
		/// Replaced on every ReadMainData; read it after the call.
		/// </summary>
		public static ParkingManiaBinarySaveData SaveData;

		private const string VER_1 = "vm01";
		private const string VER_2 = "vm02";
		private const string VER_3 = "vm03";
		private const string VER_4 = "vm04";
		private const string VER_19 = "v1_9";
		private const string VER_195 = "v195";
		private const string VER_197 = "v197";
		
		static BinaryReader _reader = null;

		private class ParkingManiaBinarySaveReaderLogger
		{
		}

		/// <summary>
		/// Maps each tag to a reader number from 1 to 7 in tag order; ReadLevelsData and ReadAdData
		/// compare these numbers.
		/// </summary>
		private static Dictionary<string, int> readers = new Dictionary<string, int>
		{
			{ VER_1, 1 },
			{ VER_2, 2 },
			{ VER_3, 3 },
			{ VER_4, 4 },
			{ VER_19, 5 },
			{ VER_195, 6 },
			{ VER_197, 7 }
		};

		/// <summary>
		/// The Conditional attribute drops calls to this method, and the building of their
		/// arguments, unless VERBOSE is defined.
		/// </summary>
		[System.Diagnostics.Conditional("VERBOSE")]
		private static void WriteLineVerbose(string value)
		{
		}

		public static void ReadMainData(Stream stream, int maxLevelsNum)
		{
			// The reader is never disposed here, so the stream stays open for the caller.
			_reader = new BinaryReader(stream);

            _maxLevelsNum = maxLevelsNum;

			SaveData = new ParkingManiaBinarySaveData(_maxLevelsNum);

			// BinaryReader.ReadString reads a length-prefixed string.
			string ver = _reader.ReadString();

			// An unknown tag throws KeyNotFoundException before any data is read.
			int reader = readers[ver];
			_readerVersion = reader;
			
			switch(reader)
			{
			case 1:
					ReadDataVer1();
				break;
			case 2:
					ReadDataVer2();
				break;
            case 3:
                    ReadDataVer3();
                break;
            case 4:
                    ReadDataVer4();
                break;
			case 5:
					ReadDataVer19();
				break;
			case 6:
					ReadDataVer195();
				break;
			case 7:
					ReadDataVer197();
				break;
			}
			
			WriteLineVerbose("MaxLevelsNum: " + _maxLevelsNum);
		}
		
		private static void ReadLevelsData()
		{
			// Per level: stars, then money from reader 3 on, then the passed and medal flags.
			// Before reader 3 money copies stars, so 3 stars give 3 money.
			for(int i = 0; i < _maxLevelsNum; ++i)
			{
				SaveData.levelStars[i] = _reader.ReadUInt32();
				if(_readerVersion >= 3)
					SaveData.levelMoney[i] = _reader.ReadUInt32();
				else
					SaveData.levelMoney[i] = SaveData.levelStars[i];
				
				SaveData.levelPassed[i] = _reader.ReadBoolean();
				SaveData.levelMedal[i] = _reader.ReadBoolean();
			}
		}
		
		private static void ReadStatsData()
		{
			SaveData.coinsCount = _reader.ReadUInt32();
			SaveData.parkedTrailersCount = _reader.ReadUInt32();
			SaveData.carsCollideCount = _reader.ReadUInt32();
		}
		
		private static void ReadBeepData()
		{
			SaveData.hasBeep = _reader.ReadBoolean();
		}

		private static void ReadPurchaseData(bool checkLevelPack3)
		{
			SaveData.hasGoldenCar = _reader.ReadBoolean();
			
			// Stored unsigned and cast to int.
			SaveData.extraLivesNum = (int)_reader.ReadUInt32();
			
			SaveData.hasLevelPack1 = _reader.ReadBoolean();
			SaveData.hasLevelPack2 = _reader.ReadBoolean();
			// Only the v197 reader passes true; for earlier versions the third pack flag stays
			// false.
			if(checkLevelPack3)
				SaveData.hasLevelPack3 = _reader.ReadBoolean();
		}

		private static void ReadAdData()
		{
			SaveData.isAdsStopped = _reader.ReadBoolean();
			SaveData.adShowInterval = _reader.ReadInt32();
			SaveData.adShowTime = _reader.ReadUInt32();
			// From reader 4 on the rare interval follows; for earlier versions it stays 0.
			if(_readerVersion >= 4)
			{
				SaveData.adShowIntervalRare = _reader.ReadInt32();
			}
		}
		
		private static void ReadDataVer1()
		{
			ReadLevelsData();
			ReadStatsData();
			ReadBeepData();
			ReadPurchaseData(false);
			ReadAdData();
		}

		private static void ReadDataVer2()
		{
			ReadLevelsData();
			ReadStatsData();
			ReadBeepData();
			ReadPurchaseData(false);
			ReadAdData();
		}

		private static void ReadDataVer3()
		{
			ReadLevelsData();
			ReadStatsData();
			ReadBeepData();
			ReadPurchaseData(false);
			ReadAdData();
		}
		
		private static void ReadDataVer4()
		{
			ReadLevelsData();
			ReadStatsData();
			ReadBeepData();
			ReadPurchaseData(false);
			ReadAdData();
		}
		
		private static void ReadDataVer19()
		{
			ReadLevelsData();
			ReadStatsData();
			ReadBeepData();
			ReadPurchaseData(false);
			ReadAdData();
		}
		
		private static void ReadDataVer195()
		{
			ReadLevelsData();
			ReadStatsData();
			ReadBeepData();
			ReadPurchaseData(false);
			ReadAdData();
		}
		
		private static void ReadDataVer197()
		{
			ReadLevelsData();
			ReadStatsData();
			ReadBeepData();
			ReadPurchaseData(true);
			ReadAdData();
		}
	}
}
