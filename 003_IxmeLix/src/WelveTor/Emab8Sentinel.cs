/*
 * Parses a masked binary blob into a list of tagged settings and an ESN string. The constructor
 * reads the input as little-endian 16-bit words and takes out the key word at index 130, closing
 * the gap it leaves. It unmasks the first 512 bytes with a rolling XOR, then walks the
 * type/size/data records that follow a 5-byte header. Records of some types are unmasked byte by
 * byte. Each record is turned into text by type and stored under its byte offset. The ESN is
 * joined from the type 15 and type 16 records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using static QuasaliaUtil.Misc;

namespace WelveTor
{
    /// <summary>
    /// All parsing happens in the constructor, so DecodedBlob, Settings and ESN are filled once it
    /// returns.
    /// </summary>
    class Sentinel
    {
        /// <summary>
        /// Same length as the input. Only the first 512 bytes are unmasked; any later bytes are
        /// copied unchanged.
        /// </summary>
        public byte[] DecodedBlob;

        public string ESN;
        /// <summary>
        /// Keyed by each record's offset in DecodedBlob, so iteration follows blob order. Offsets
        /// strictly increase, so Add never meets a duplicate key.
        /// </summary>
        public SortedDictionary<int, string> Settings = new SortedDictionary<int, string>();

        /// <summary>
        /// Record types whose data bytes are XORed with 0xB5. Types 16, 62, 72 and 83 from the
        /// switch below are among them, so their data is unmasked before it is parsed.
        /// </summary>
        int[] typesToXor = new int[] { 0x48, 0x3C, 0x3D, 0x3E, 0x3F, 0x10, 0x50, 0x51, 0x52, 0x53 };
                
        public Sentinel(byte[] buff)
        {
            // The input needs at least 514 bytes, because wordbuffer[256] is read by the shift
            // below.
            BinaryReader binReader = new BinaryReader(new MemoryStream(buff));
            var wordbuffer = new ushort[buff.Length / 2];
            for (int i = 0; i < buff.Length / 2; i++)
            {
                wordbuffer[i] = binReader.ReadUInt16();
            }

            // The key is read before the shift. Indexes 130..255 then take the words at 131..256,
            // which drops the key. Word 256 keeps its old value.
            ushort key = wordbuffer[130]; // only one before XOR
            for (int i = 130; i < 256; i++)
            {
                wordbuffer[i] = wordbuffer[i + 1];
            }

            // A size of 512 bytes covers words 0..255, the words left after the key was taken out.
            fWord_XOR_decode(wordbuffer, key, 512);

            // BlockCopy copies buff.Length bytes out of buff.Length/2 words, so the input length
            // must be even.
            DecodedBlob = new byte[buff.Length];
            Buffer.BlockCopy(wordbuffer, 0, DecodedBlob, 0, buff.Length);

            binReader = new BinaryReader(new MemoryStream(DecodedBlob));

            // The 5 header bytes are skipped and not checked.
            var header = binReader.ReadBytes(5); // "ESN"

            var tags = new List<Tag>();
            Tag tag;
            // Each record is one type byte, one size byte, then Size data bytes. Parsing stops
            // after a type 127 record, which is kept in tags, or at the end of the blob.
            do
            {
                if (binReader.BaseStream.Position >= DecodedBlob.Length) break;

                tag = new Tag();
                tag.Offset = (int)binReader.BaseStream.Position;

                tag.Type = binReader.ReadByte();
                tag.Size = binReader.ReadByte();
                // Near the end of the blob ReadBytes can return fewer than Size bytes, so
                // Data.Length can be smaller than Size.
                tag.Data = binReader.ReadBytes(tag.Size);
                
                if (typesToXor.Contains(tag.Type))
                {
                    for (int j = 0; j < tag.Data.Length; j++)
                        tag.Data[j] = (byte)(tag.Data[j] ^ 0xB5);
                }

                tags.Add(tag);
            }
            while (tag.Type != 127);

            string encryptedESN = null;
            string customerID = null;

            foreach (var t in tags)
            {
                string strRes = "";

                binReader = new BinaryReader(new MemoryStream(t.Data));

                switch (t.Type)
                {
                    case 2: // Random bytes
                        strRes = "Random[" + t.Data.Length.ToString() + "]";
                        break;

                    // Read as a little-endian 16-bit number. The data needs at least 2 bytes, or
                    // ReadUInt16 throws.
                    case 11:
                    case 85:
                        strRes = binReader.ReadUInt16().ToString();
                        break;

                    // The decoded text becomes the first part of ESN.
                    case 15:
                        strRes = fConvertCTCODEToStr(t.Data);
                        encryptedESN = strRes;
                        break;

                    // Port bytes 0x1F 0x90 give (0x1F << 8) + 0x90 = 8080. After the port come a
                    // 4-byte address and a 64-byte name. Data shorter than 6 bytes makes the reads
                    // throw, while a short name is only truncated.
                    case 72:
                    case 83:
                        // ServerIpStruct
                        // short, long, 64 bytes
                        var port = (ushort)((binReader.ReadByte() << 8) + binReader.ReadByte()); // big endian!
                        // ReadUInt32 is little-endian and IPAddress(long) takes the value with the
                        // first byte lowest. Stored bytes 7F 00 00 01 therefore print as
                        // 127.0.0.1.
                        var ip = binReader.ReadUInt32();
                        var buffUrl = binReader.ReadBytes(64);

                        var ipAddress = new IPAddress(ip);
                        var url = Encoding.ASCII.GetString(buffUrl);
                        var p= url.IndexOf('\0');
                        // The name is cut at its first NUL. Without one, all 64 bytes are kept.
                        if (p >= 0) url = url.Substring(0, p);

                        strRes = "port=" + port.ToString() + ", ";
                        strRes += "ip=" + ipAddress.ToString() + ", url=" + url;
                        break;

                    case 16:
                        strRes = Encoding.ASCII.GetString(t.Data, 0, t.Data.Length);
                        // Appended across every type 16 record. A null start plus a string gives
                        // just the string.
                        customerID += strRes;
                        break;

                    case 62:
                        strRes = Encoding.ASCII.GetString(t.Data, 0, t.Data.Length);
                        break;

                    case 6: // next_call_date
                    case 7: // last_call_date
                    case 8: // now_date
                    case 70: // next_call_dateIp
                    case 71: // last_call_dateIp
                        var bcd = Bin2HexText(t.Data, false, "");

                        // The text is cut into digits 0-3, 4-5, 6-7, 8-9 and 10-11, so
                        // "123456789012" prints as "1234/56/78 90:12". Fewer than 12 characters
                        // make Substring throw.
                        strRes = bcd.Substring(0, 4) + "/" + bcd.Substring(4, 2) + "/" + bcd.Substring(6, 2) + " " +
                            bcd.Substring(8, 2) + ":" + bcd.Substring(10, 2);
                        break;

                    default:
                        strRes = Bin2HexText(t.Data, false, "");
                        break;

                }
                string strType;
                try
                {
                    // Types throws for an absent key, and the catch turns that into "Unknown".
                    strType = Types[t.Type];
                } catch
                {
                    strType = "Unknown";
                }
                var sss = new StringBuilder();
                sss.AppendFormat("{0}({1}): {2}", strType, t.Type, strRes);
                Settings.Add(t.Offset, sss.ToString());
            }
            // A null part concatenates as empty, so missing records shorten ESN instead of
            // failing.
            ESN = encryptedESN + customerID;
        }


        /// <summary>
        /// Returns false and changes nothing for an odd size. Each word is XORed with key + 3*i +
        /// the previous word's masked value, and the first word uses 0x9591 in place of the
        /// previous word. So word 0 uses key + 0x9591, and word 1 uses key + 3 + the old word 0.
        /// Sums wrap to 16 bits through the ushort cast.
        /// </summary>
        bool fWord_XOR_decode(ushort[] buffer, ushort key, uint size)
        {
            if (size % 2 == 1) return false;

            ushort nExtraKeyBase = 0x9591;
            ushort wPreDecodedWord, i;

            // Overwritten on the first pass. The previous masked value is saved before each XOR so
            // the next word uses it.
            wPreDecodedWord = buffer[0];

            for (i = 0; i < size / 2; i++)
            {
                wPreDecodedWord = buffer[i];
                buffer[i] ^= (ushort)(key + i * 3 + nExtraKeyBase);
                nExtraKeyBase = wPreDecodedWord;
            }
            return true;
        }

        /// <summary>
        /// Packs the first three words into 5-bit groups, lowest bits first. Words go in at bit
        /// offsets 0, 16 and 32, giving 10 groups, so the data needs at least 6 bytes. The groups
        /// are then mapped to characters in reverse order.
        /// </summary>
        string fConvertCTCODEToStr(byte[] bCtcode)
        {
            int i, j, k;
            byte[] bit_arr = new byte[10];
            char[] out_str = new char[10];
            ushort[] wKeyArray;

            uint acc = 0;
            wKeyArray = arrayByteToWord(bCtcode);

            for (i = 0, k = 0, j = 0; i < 10; ++i)
            {
                if (k <= 5)
                {
                    ushort keyCode = 0x2020;
                    if (j < 3) keyCode = wKeyArray[j];
                    // Once all three words are used, j reaches 3 and 0x2020 fills in. It only
                    // lands at bit 48 and above, which the mask on group 9 drops.
                    acc |= (uint)keyCode << k;
                    k += 16;
                    ++j;
                }
                bit_arr[i] = (byte)((byte)acc & 0x1F);
                acc >>= 5;
                k -= 5;
            }
            // Group 9 covers bits 45..49. Keeping 3 bits leaves only bits 45..47 of the third
            // word.
            bit_arr[9] &= 7;
            // bit_arr[9] becomes the first character, so the most significant group is printed
            // first.
            for (i = 0; i < 10; i++)
            {
                char ch = fConvertCTCODEToChar(bit_arr[9 - i]);
                if ((int)ch == 255)
                {
                    return null;
                }
                out_str[i] = ch;
            }
            return new string(out_str);
        }

        char fConvertCTCODEToChar(byte b)
        {
            char ch = '\0';
            if ((int)b <= 9)
            {
                ch = (char)((int)b + 48);
            }
            else if ((int)b <= 31)
            {
                ch = (char)((int)b + 65 - 10);
            }
            else
            {
                return 'ÿ';
            }
            if (ch >= 'I') ch = (char)(ch + 1);
            if (ch >= 'O') ch = (char)(ch + 1);
            return ch;
        }

        /// <summary>
        /// Little-endian pairs. A trailing odd byte is ignored.
        /// </summary>
        ushort[] arrayByteToWord(byte[] bArray)
        {
            var wArray = new ushort[bArray.Length / 2];

            BinaryReader br = new BinaryReader(new MemoryStream(bArray));
            for (int i = 0; i < bArray.Length / 2; i++)
            {
                wArray[i] = br.ReadUInt16();
            }

            return wArray;
        }


        byte[] arrayWordToByte(byte[] wArray)
        {
            var bArray = new byte[wArray.Length * 2];
            Buffer.BlockCopy(wArray, 0, bArray, 0, bArray.Length);
            return bArray;
        }

        /// <summary>
        /// Display names by record type. The constructor only reads it, and its catch handles types
        /// missing from the table.
        /// </summary>
        public static IReadOnlyDictionary<int, string> Types =
            new Dictionary<int, string>()
            {
                { 0, "Tiny" },
                { 1, "Big" },
                { 2, "Empty" },
                { 6, "next_call_date" },
                { 7, "last_call_date" },
                { 8, "now_date" },
                { 10, "DataRelease" },
                { 11, "VersionNumber" },
                { 15, "sngsernum" },
                { 16, "OemCtid" },
                { 20, "data_sector" },
                { 21, "OldMBR" },
                { 25, "FancyCylHdrTable" },
                { 26, "FancyDrv" },
                { 27, "FancyGeometry" },
                { 29, "pBuffer" },
                { 30, "BitFlags" },
                { 31, "ByteFlags" },
                { 32, "sngpwd" },
                { 35, "sngvxdsize" },
                { 40, "StrNum" },
                { 41, "modem_find_str_start" },
                { 42, "ModemResetString" },
                { 43, "DialCmd" },
                { 45, "InitString" },
                { 47, "PhoneCombo" },
                { 50, "AreaCode" },
                { 51, "PhoneNumber" },
                { 52, "Hotel" },
                { 53, "PBX" },
                { 54, "PBX0" },
                { 55, "Custom" },
                { 56, "RSVD1" },
                { 57, "RSVD2" },
                { 60, "ComputerName" },
                { 61, "ComputerModel" },
                { 62, "ComputerSerNo" },
                { 63, "ComputerAsset" },
                { 70, "next_call_dateIp" },
                { 71, "last_call_dateIp" },
                { 72, "ServerIpStruct" },
                { 73, "ServerIpAddress" },
                { 74, "ServerIpPort" },
                { 75, "ServerWebAddress" },
                { 77, "PrevProxyPort" },
                { 78, "PrevDnsAddress" },
                { 79, "PrevProxyAddress" },
                { 80, "AuthProxy_Name" },
                { 81, "AuthProxy_Password" },
                { 82, "HttpUserAgent" },
                { 127, "EOSntlData" },

                // Non-Cust Visible Tags
                { 5, "ResetCOMMInts" },
                { 12, "sngprvdsk" },
                { 13, "sngprvmux" },

                // Enhanced Connectivity Tags
                { 83, "FcServerIpStruct" },
                { 84, "FcData" },
                { 85, "FcCalloutInterval" },
                { 86, "FcToken" },
                { 87, "FcAckCallRatio" },
                { 88, "DnsCache" }
            };
    }


    /// <summary>
    /// One parsed record. Offset is the position of its type byte in DecodedBlob, and Data holds
    /// the unmasked bytes.
    /// </summary>
    class Tag
    {
        public byte Type;
        public byte Size;
        public byte[] Data;
        public int Offset;
    }
}
