// Stand-in for the encoder of the licence request that the run windows send to the licence
// service. It has no key and no cipher: it only puts the string's bytes into the array and
// sets their length.
using System.Text;

namespace processor05
{
    public class encrypt
    {
        public void btnEncrypt(string text, ref int length, ref byte[] bytes)
        {
            bytes = Encoding.UTF8.GetBytes(text);
            length = bytes.Length;
        }
    }
}
