using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;

namespace Valdavio.WinApp.Core
{
    /// <summary>
    /// Методы расширения общего назначения.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Производит парсинг простого JSON в словарь.
        /// </summary>
        /// <param name="res">json</param>
        /// <returns>Словарь параметр: значение.</returns>
        public static Dictionary<string, string> ParseJson(this string res)
        {
            // Flat JSON reader. It gives keys and values as strings and does not unescape anything
            // other than \". Nested objects are skipped without an entry, and null becomes "".
            // Duplicate keys throw from Dictionary.Add. Example: {"auth":"1","n":5} gives auth=1
            // and n=5.
            var parseRes = new Dictionary<string, string>();
            var param = "";
            var value = "";
            int i_start = 0, i_empty = 0, skip = 0;

            res = res.Trim();
            // Input not wrapped in braces yields an empty dictionary.
            if (!res.StartsWith("{") || !res.EndsWith("}"))
            {
                return parseRes;
            }

            // Escaped quotes are swapped for \x01 so they do not end a string. They are restored
            // only in quoted values.
            var res2 = res.Replace("\\\"", "\x01");
            Console.WriteLine(res2);

            for (var i = 0; i < res2.Length; i++)
            {
                if (param == "")
                {
                    if (i_start == 0)
                    {
                        if (res2[i] == '"')
                        {
                            i_start = i + 1;
                        }
                    }
                    else
                    {
                        if (res2[i] == '"')
                        {
                            // A key must be followed directly by ':' with no whitespace. Otherwise
                            // the quote is treated as the start of a new candidate key.
                            if (res2[i + 1] != ':')
                            {
                                i_start = 0;
                            }
                            else
                            {
                                param = res2.Substring(i_start, i - i_start);
                                // Skips the colon.
                                i++;
                                i_start = 0;
                            }
                        }
                    }
                }
                else
                {
                    if (i_start == 0)
                    {
                        Console.WriteLine("1");
                        if (res2[i] == '"')
                        {
                            i_start = i + 1;
                        }
                        else if (res2[i] == '{')
                        {
                            i_start = i + 1;
                            skip = 1;
                        }
                        else if (i + 4 < res2.Length && res2.Substring(i, 4) == "null")
                        {
                            parseRes.Add(param, "");
                            i += 4;
                            Console.WriteLine(param + " " + value);
                            param = value = "";
                            i_start = i_empty = 0;
                        }
                        else if (!char.IsWhiteSpace(res2[i]))
                        {
                            i_start = i;
                            i_empty = 1;
                        }
                    }
                    else
                    {
                        // Bare values such as numbers or true end at ',', '}' or whitespace.
                        if (i_empty > 0)
                        {
                            if (res2[i] == ',' || res2[i] == '}' || char.IsWhiteSpace(res2[i]))
                            {
                                value = res2.Substring(i_start, i - i_start);
                                parseRes.Add(param, value);
                                Console.WriteLine(param + " " + value);
                                param = value = "";
                                i_start = i_empty = 0;
                            }
                        }
                        else
                        {
                            // Inside a nested object, everything up to the first '}' is dropped.
                            // Deeper nesting is not tracked.
                            if (skip > 0)
                            {
                                if (res2[i] == '}')
                                {
                                    param = value = "";
                                    i_start = i_empty = skip = 0;
                                    i++;
                                }
                            }
                            else
                            {
                                if (res2[i] == '"')
                                {
                                    value = res2.Substring(i_start, i - i_start);
                                    parseRes.Add(param, value.Replace('\x01', '"'));
                                    Console.WriteLine(param + " " + value);
                                    param = value = "";
                                    i_start = i_empty = 0;
                                    // Skips the character after the closing quote, normally ',' or
                                    // '}'.
                                    i++;
                                }
                            }
                        }
                    }
                }
            }

            return parseRes;
        }

        /// <summary>
        /// Производит XOR строки.
        /// </summary>
        /// <param name="str">Строка которую необходимо кодировать/декодировать.</param>
        /// <returns>Кодированная/декодированная строка.</returns>
        public static string EncodeDecode(string str)
        {
            // XOR with a fixed value is its own inverse, so the same call both encodes and
            // decodes.
            var newString = "";
            foreach (var charr in str)
            {
                newString += ((char)(charr ^ 0X88)).ToString();
            }
            return newString;
        }

        /// <summary>
        /// Сериализует объект.
        /// </summary>
        /// <typeparam name="T">Тип объекта.</typeparam>
        /// <param name="serializableObject">Объект который необходимо сериализовать.</param>
        /// <param name="fileName">Полный путь к файлу, в который сохранить сериализованную строку.</param>
        public static void BinarySerializeObject<T>(T serializableObject, string fileName)
        {
            // A null object writes nothing and leaves any existing file as it is.
            if (serializableObject == null) { return; }

            var serializer = new JavaScriptSerializer();

            string jsonData = serializer.Serialize(serializableObject);

            using (BinaryWriter binaryWriter = new BinaryWriter(File.Open(fileName, FileMode.OpenOrCreate)))
            {
                // BinaryWriter.Write(string) adds a length prefix, which ReadString in
                // BinaryDeSerializeObject relies on.
                binaryWriter.Write(EncodeDecode(jsonData));
            }
        }

        /// <summary>
        /// Производит десериализацию объекта.
        /// </summary>
        /// <typeparam name="T">Тип объекта.</typeparam>
        /// <param name="fileName">Полный путь к файлу где лежит сериализованная строка.</param>
        /// <returns>Десериализованный объект.</returns>
        public static T BinaryDeSerializeObject<T>(string fileName)
        {
            // A null or empty path returns default(T). A JSON parse error also returns default(T)
            // after logging, while file errors still throw.
            if (string.IsNullOrEmpty(fileName))
            {
                return default(T);
            }

            T deserializedJsonData = default(T);

            using (var stream = File.Open(fileName, FileMode.Open))
            {
                BinaryReader binReader = new BinaryReader(stream);
                string jsonData = EncodeDecode(binReader.ReadString());
                var serializer = new JavaScriptSerializer();

                try
                {
                    deserializedJsonData = serializer.Deserialize<T>(jsonData);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }

            return deserializedJsonData;
        }

        /// <summary>
        /// Возвращает обратную строку.
        /// </summary>
        /// <param name="inStr">Входная строка.</param>
        /// <returns>Обравтная строка.</returns>
        public static string ReverseString(string inStr)
        {
            // Example: "abc" gives "cba".
            string RV = "";

            for (int i = inStr.Length - 1; i >= 0; i--)
            {
                RV += inStr[i].ToString();
            }

            return RV;
        }

        /// <summary>
        /// Конвертирует HEX строку в десятичное число.
        /// </summary>
        /// <param name="hexstr">Hex строка.</param>
        /// <returns>Число.</returns>
        public static int HexToInt(this string hexstr)
        {
            // Example: "1f" gives 1*16 + 15 = 31. Any character outside 0-9 or A-F makes the whole
            // result 0, and an empty string also gives 0.
            int i, Rtn = 0;
            hexstr = hexstr.ToUpper();

            char[] c = hexstr.ToCharArray();

            for (i = c.Length - 1; i >= 0; i--)
            {
                if (c[i] >= '0' && c[i] <= '9')
                {
                    Rtn += (c[i] - '0') * (int)Math.Pow(16, (c.Length - 1 - i));
                }
                else if (c[i] >= 'A' && c[i] <= 'F')
                {
                    Rtn += (c[i] - 'A' + 10) * (int)Math.Pow(16, (c.Length - 1 - i));
                }
                else
                {
                    Rtn = 0;
                    break;
                }
            }
            return Rtn;
        }

        /// <summary>
        /// Конвертирует десятичное число в HEX строку.
        /// </summary>
        /// <param name="hexint">Число.</param>
        /// <returns>HEX строка.</returns>
        public static string IntToHex(int hexint)
        {
            // Digits are appended least significant first and reversed at the end. For example,
            // 255 gives "FF" and 0 gives "0".
            int i = 1, j;
            string RV = "";

            while ((hexint + 15) > Math.Pow(16, i - 1))
            {
                j = (int)(hexint % (Math.Pow(16, i)));
                j = (int)(j / Math.Pow(16, (i - 1)));

                if (j <= 9)
                {
                    RV += ((char)(j + '0')).ToString();
                }
                else
                {
                    RV += ((char)(j - 10 + 'A')).ToString();
                }

                hexint = hexint - j;
                i++;
            }

            return ReverseString(RV);
        }

        /// <summary>
        /// Конвертирует десятичное число в HEX строку.
        /// </summary>
        /// <param name="hexint">Число.</param>
        /// <param name="length">Количество окончательных символов которые необходимо вернуть.</param>
        /// <returns>HEX строка.</returns>
        public static string IntToHex(int hexint, int length)
        {
            // Left-pads with zeros, so (255, 4) gives "00FF". Results longer than length are not
            // truncated.
            var res = IntToHex(hexint);
            string zero = "";

            if (res.Length < length)
            {
                for (var i = 0; i < length - res.Length; i++)
                {
                    zero += "0";
                }
            }

            return zero + res;
        }
    }
}
