/*
 * Holds a static certificate validation callback field, initially null, beside two methods whose
 * bodies are empty.
 */
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace ParkingMania.Network
{
    public static class SSLPolicyUtils
    {
        private static RemoteCertificateValidationCallback _defaultValidationCallback = null;

        public static void EnableTrustAllCertificates()
        {
        }

        public static void DisableTrustAllCertificates()
        {
        }
    }

}
