/*
 * Extension methods that move an IServizioTavolo between StatoTavolo states by rewriting Stato
 * together with Coperti, IdOrario, IdPadre, IdVendita and Nome. Most stamp DataModifica with the
 * local time, and several fill a blank IdOrario with the current time as HH:mm, such as 19:05.
 * Sposta builds on Libera.
 */
using System;

namespace Zennebex.Cassa.Domain
{
    public static class ServizioTavoloExtensions
    {
        /// <summary>
        /// Leaves IdOrario and IdPadre as empty strings but IdVendita and Nome as null, so code
        /// testing these fields must handle both forms.
        /// </summary>
        public static void Libera(this IServizioTavolo source)
        {
            source.DataModifica = DateTime.Now;
            source.IdOrario = String.Empty;
            source.IdPadre = String.Empty;
            source.Coperti = 0;
            source.Stato = StatoTavolo.Libero;
            source.IdVendita = null;
            source.Nome = null;
        }

        /// <summary>
        /// Keeps an existing IdOrario and takes id_orario only when the current one is blank;
        /// IdVendita is left as it was.
        /// </summary>
        public static void Preconto(this IServizioTavolo source, int coperti, string id_orario, string nome)
        {
            source.DataModifica = DateTime.Now;
            source.Stato = StatoTavolo.Preconto;
            source.Coperti = coperti;
            if (String.IsNullOrWhiteSpace(source.IdOrario))
                source.IdOrario = id_orario;
            source.Nome = nome;
        }

        public static void Occupa(this IServizioTavolo source, int coperti, string id_vendita, string id_orario, string nome)
        {
            source.DataModifica = DateTime.Now;
            source.Coperti = coperti;
            source.Stato = StatoTavolo.Occupato;
            if (String.IsNullOrWhiteSpace(id_orario))
                source.IdOrario = DateTime.Now.ToString("HH:mm");
            else
                source.IdOrario = id_orario;
            source.IdVendita = id_vendita;
            source.Nome = nome;
        }

        /// <summary>
        /// Unlike the other transitions it leaves DataModifica unchanged, and it does not touch
        /// Nome or IdVendita.
        /// </summary>
        public static void Attendi(this IServizioTavolo source, int coperti, string idOrario)
        {
            source.Coperti = coperti;
            source.Stato = StatoTavolo.Attesa;
            if (string.IsNullOrWhiteSpace(idOrario))
                source.IdOrario = DateTime.Now.ToString("HH:mm");
            else
                source.IdOrario = idOrario;
        }

        public static void Accomoda(this IServizioTavolo source, int coperti, string idOrario)
        {
            source.DataModifica = DateTime.Now;
            source.Coperti = coperti;
            source.Stato = StatoTavolo.Arrivato;
            if (string.IsNullOrWhiteSpace(idOrario))
                source.IdOrario = DateTime.Now.ToString("HH:mm");
            else
                source.IdOrario = idOrario;
        }

        /// <summary>
        /// Clears IdOrario to null but keeps this table's own Coperti and IdVendita; the overload
        /// below takes those from the parent instead.
        /// </summary>
        public static void Unisci(this IServizioTavolo source, string idPadre)
        {
            source.DataModifica = DateTime.Now;
            source.IdOrario = null;
            source.IdPadre = idPadre;
            source.Stato = StatoTavolo.Unito;
        }

        /// <summary>
        /// Copies the parent's IdOrario, Id, IdVendita and Coperti but not its Nome.
        /// </summary>
        public static void Unisci(this IServizioTavolo source, IServizioTavolo parent)
        {
            source.DataModifica = DateTime.Now;
            source.IdOrario = parent.IdOrario;
            source.IdPadre = parent.Id;
            source.Stato = StatoTavolo.Unito;
            source.IdVendita = parent.IdVendita;
            source.Coperti = parent.Coperti;
        }

        /// <summary>
        /// Copies before calling Libera on source; the reverse order would copy cleared values. If
        /// source and destination are the same object, it ends up free.
        /// </summary>
        public static void Sposta(this IServizioTavolo source, IServizioTavolo destination)
        {
            destination.IdOrario = source.IdOrario;
            destination.IdPadre = source.IdPadre;
            destination.Coperti = source.Coperti;
            destination.Stato = source.Stato;
            destination.IdVendita = source.IdVendita;
            destination.DataModifica = DateTime.Now;
            destination.Nome = source.Nome;
            source.Libera();
        }
    }
}
