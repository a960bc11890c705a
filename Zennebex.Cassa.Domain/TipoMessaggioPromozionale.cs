/*
 * String constants naming three promotional message kinds: TESTO, BARCODE, QRCODE.
 */
namespace Zennebex.Cassa.Domain
{
    public static class TipoMessaggioPromozionale
    {
        public const string TESTO = "TESTO";
        public const string BARCODE = "BARCODE";
        public const string QRCODE = "QRCODE";
    }
}
