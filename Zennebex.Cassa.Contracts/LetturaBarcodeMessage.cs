/*
 * A property-only message holding a single Barcode string.
 */
namespace Zennebex.Cassa.Contracts
{
    public class LetturaBarcodeMessage
    {
        public string Barcode { get; set; }
    }
}
