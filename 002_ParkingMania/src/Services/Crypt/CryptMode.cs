/*
 * Chooses Decrypt or Crypt; Decrypt is first and so is the default.
 */
namespace ParkingMania.Services.Crypt
{
	public enum CryptMode
	{
		Decrypt,
		Crypt
	}
}
