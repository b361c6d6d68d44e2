// Stand-in for Unity IAP's Obfuscator (billing, plain): decodes nothing, hands the stored bytes back as they are.
namespace UnityEngine.Purchasing.Security
{
    public static class Obfuscator
    {
        public static byte[] DeObfuscate(byte[] data, int[] order, int key) => data;
    }
}
