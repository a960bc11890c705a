/*
 * String constants holding fixed upper-case messages. Most values equal their constant names;
 * OPERAZIONE_IN_CORSO and ACCESSO_NEGATO use spaces, and CONFERMA_CANCELLAZIONE holds "CONFERMI LA
 * CANCELLAZIONE".
 */
namespace Zennebex.Cassa.Domain
{
    public static class MESSAGE
    {
        public const string OPERAZIONE_IN_CORSO = "OPERAZIONE IN CORSO";
        public const string ERRORE="ERRORE";
        public const string CONFERMA="CONFERMA";
        public const string ANNULLA="ANNULLA";
        public const string ELIMINA="ELIMINA";
        public const string ATTENZIONE="ATTENZIONE";
        public const string ACCESSO_NEGATO="ACCESSO NEGATO";
        public const string SI="SI";
        public const string NO="NO";
        public const string OK="OK";
        public const string CONFERMA_CANCELLAZIONE="CONFERMI LA CANCELLAZIONE";
    }
}
