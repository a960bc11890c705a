/*
 * String extensions for EAN-style barcodes: computing and appending a check digit, validating
 * codes, and splitting codes that begin with 2 into a base, an item code and a price or weight
 * field. The Substring-based methods throw ArgumentOutOfRangeException on codes shorter than the
 * positions they read.
 */
using System;
using System.Linq;

namespace Zennebex.Cassa.Domain
{
    public static class EanHelper
    {
        /// <summary>
        /// Pads to 13 with leading zeros and weights even indexes 3, odd ones 1, aligning 12- and
        /// 7-digit inputs. Example: 800000000001 pads to 0800000000001, giving 8×1 + 1×3 = 11 and
        /// (10 − 1) % 10 = 9; the outer % 10 turns a remainder of 0 into 0.
        /// </summary>
        public static int CalcolaCheckSum(this string code)
        {
            var res = code.PadLeft(13, '0').Select((c, i) => (c - '0') * (i % 2 == 0 ? 3 : 1)).Sum();
            return (10 - res % 10) % 10;
        }

        /// <summary>
        /// Appends to the unpadded input, so only 12-digit input yields 13 characters: 800000000001
        /// gives 8000000000019.
        /// </summary>
        public static string GeneraEan13(this string code)
        {
            var cc = CalcolaCheckSum(code);
            return code + cc;
        }

        /// <summary>
        /// Only 13-character codes starting with 8 can return false; every other code returns true,
        /// and an empty string throws.
        /// </summary>
        public static bool Verifica(this string code)
        {
            var prefisso = code.Substring(0, 1);
            var len = code.Length;
            if (len == 8 && prefisso == "2")
                return true;
            if (len == 13 && prefisso == "8")
            {
                var codice = code.Substring(0, len - 1);
                var checksum = code.Substring(len - 1, 1);
                var calcChecksum = CalcolaCheckSum(codice).ToString();
                return checksum == calcChecksum;
            }
            return true;
        }

        public static TipoGTIN GetTipoGTIN(this string codice)
        {
            var tipo = codice.Substring(0, 1);
            if (tipo == "2")
                return TipoGTIN.Variabile;
            return TipoGTIN.Fisso;
        }

        public static string CalcolaGTINBase(this string codice)
        {
            return codice.Substring(0, 7);
        }

        /// <summary>
        /// Returns 2, 0 and the five characters at indexes 2 to 6, so 2912345000000 gives 2012345.
        /// </summary>
        public static string EstraiGTINBase(this string source)
        {
            var prefix = "2";
            var checksum = "0";
            var codice = source.Substring(2, 5);
            return prefix + checksum + codice;
        }

        public static string EstraiCodice(this string source)
        {
            if (source.StartsWith("2"))
            {
                if (source.Length > 6)
                    return source.Substring(1, 6);
                return "";
            }
            else
                return source;
        }

        /// <summary>
        /// Reads the five characters at indexes 7 to 11: 2012345001509 yields 00150, giving 1.50 as
        /// Prezzo or 0.150 as Peso; other tipo values give zero.
        /// </summary>
        public static decimal EstraiPrezzo(this string codice, TipoGTINPesoVariabile tipo = TipoGTINPesoVariabile.Prezzo)
        {
            var prezzo = codice.Substring(7, 5);

            switch (tipo)
            {
                case TipoGTINPesoVariabile.Prezzo:
                    return decimal.Parse(prezzo) / 100;
                case TipoGTINPesoVariabile.Peso:
                    return decimal.Parse(prezzo) / 1000;
                default:
                    return decimal.Zero;
            }
        }
    }
}
