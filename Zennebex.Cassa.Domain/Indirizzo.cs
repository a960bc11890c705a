/*
 * Address record of Via, Civico, Comune, Provincia, Nazione and Cap strings, with PlaceId,
 * PlaceAddress and double Lat and Lng that default to 0.
 */
namespace Zennebex.Cassa.Domain
{
    public class Indirizzo
    {
        public string Id { get; set; }
        public string Via { get; set; }
        public string Civico { get; set; }
        public string Comune { get; set; }
        public string Provincia { get; set; }
        public string Nazione { get; set; }
        public string Cap { get; set; }
        public string PlaceId { get; set; }
        public string PlaceAddress { get; set; }
        public double Lng { get; set; }
        public double Lat { get; set; }
    }
}
