/*
 * Tests check that Security's AES helpers round-trip a JSON string and answer "keyError" for a
 * cipher made with another key, and that Barcode.fromJson and Attendee.fromJson fill fields,
 * including a nested cart and a negative status, or return null on bad input.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Xunit;
using ZalreZa.Model;
using ZalreZa.Utils;

namespace ZalreZa.Tests
{
    public class RuleTests
    {
        [Fact]
        public void SecurityDecryptsItsOwnCipherAndRefusesAnotherKey()
        {
            Assert.Equal("{\"a\":1}", Security.DecryptStringAES(Security.EncryptStringAES("{\"a\":1}")));

            using (Aes aes = Aes.Create())
            {
                // Each string is 16 ASCII characters, so UTF-8 gives the 16-byte key and
                // block-sized IV that AES needs; other lengths make the setters throw.
                aes.Key = Encoding.UTF8.GetBytes("ANOTHER_KEY_1234");
                aes.IV = Encoding.UTF8.GetBytes("PLACEHOLDER_KEY1");
                byte[] other = aes.EncryptCbc(Encoding.UTF8.GetBytes("{\"a\":1}"), aes.IV);
                Assert.Equal("keyError", Security.DecryptStringAES(other));
            }
        }

        [Fact]
        public void ParsersFillTheObjectOrGiveNull()
        {
            Barcode barcode = Barcode.fromJson("{\"FirstName\":\"Ada\",\"Status\":\"Checked in\",\"Cart\":[{\"Name\":\"Lunch\"}]}");
            Assert.Equal("Ada", barcode.FirstName);
            Assert.Equal("Checked in", barcode.Status);
            Assert.Equal("Lunch", barcode.Cart[0].Name);
            Assert.Null(Barcode.fromJson("not json"));

            Attendee attendee = Attendee.fromJson("{\"LastName\":\"Lovelace\",\"Status\":-1}");
            Assert.Equal("Lovelace", attendee.LastName);
            Assert.Equal(-1, attendee.Status);
            // A JSON array is valid JSON but not an object, and still yields null.
            Assert.Null(Attendee.fromJson("[1,2]"));
        }
    }
}
