/*
 * Four property-only message classes: one holds an Id array, two hold Id, IdOrario and Coperti
 * (one adds Incompleto), and one has no members.
 */
namespace Zennebex.Cassa.Contracts
{
    public class AbilitaProdottoMessage
    {
        /// <summary>
        /// It has no initializer, so it stays null until assigned.
        /// </summary>
        public string[] Id { get; set; }
    }
    public class ArrivoTavoloEliminatoMessage
    {
        public string Id { get; set; }

        public string IdOrario { get; set; }

        public int Coperti { get; set; }
    }

    public class ArrivoTavoloRegistratoMessage
    {
        public string Id { get; set; }

        public string IdOrario { get; set; }

        public int Coperti { get; set; }

        public bool Incompleto { get; set; }
    }

    public class CatalogoSincronizzatoMessage
    {
    }
}
