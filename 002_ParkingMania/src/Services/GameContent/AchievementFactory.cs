using System;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// Per-platform achievement id tables: one struct for each Android and iOS build variant, with
    /// Type as the shared key.
    /// </summary>
    public static class AchievementFactory
    {
        struct IdsAndroid {
            public string Type;
            public string Aja;
            public string Row;
            public string Test;

            public IdsAndroid(
                string type,
                string aja,
                string row,
                string test) {

                Type = type;
                Aja = aja;
                Row = row;
                Test = test;
            }
        }

        struct IdsIOS {
            public string Type;
            public string Pm;
            public string PmFree;
            public string PmHD;
            public string PmHDFree;
            public string PmTest;

            public IdsIOS(
                string type,
                string pm,
                string pmFree,
                string pmHD,
                string pmHDFree,
                string pmTest) {

                Type = type;
                Pm = pm;
                PmFree = pmFree;
                PmHD = pmHD;
                PmHDFree = pmHDFree;
                PmTest = pmTest;
            }
        }
    }
}
