/*
 * Keeps a sale's rows grouped by uscita as an observable list of UscitaVenditaViewModel. Adding or
 * removing a RigaVendita also upserts it into, or deletes it from, the LiteDb collection reached
 * through Engine.Instance. Both calls then drop any uscita left with no rows, so neither leaves an
 * empty group behind.
 */
using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace pririto.Models
{
    public class DettaglioComandaAsportoViewModel
        : ObservableCollection<UscitaVenditaViewModel>
    {
        /// <summary>
        /// Keeps groups ordered by Uscita. If an existing group has a higher number, the new group
        /// is inserted at index Uscita - 1; otherwise it is appended. With groups 1 and 3, adding 2
        /// finds 3 and inserts at index 1, giving 1, 2, 3.
        /// </summary>
        public new void Add(UscitaVenditaViewModel item)
        {
            try
            {
                if (this.Count > 0)
                {
                    if (this.Where(x => x.Uscita > item.Uscita).Select(x => x.Uscita).FirstOrDefault() > 0)
                        this.Insert(item.Uscita - 1, item);
                    else
                        base.Add(item);
                }
                else
                    base.Add(item);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Moves a row into uscita 1. Any row with the same Id is first taken out of every group.
        /// The row is then stamped with the current PresaComandaAsporto id and Uscita 1 and
        /// upserted, so re-adding a row replaces its stored copy.
        /// </summary>
        public void Add(RigaVendita riga)
        {
            // Rimuovo prima da tutte le uscite
            foreach (var item in this)
            {
                var r = item.Righe
                    .Where(x => x.Id == riga.Id)
                    .FirstOrDefault();
                if (r != null)
                    item.Righe.Remove(r);
            }

            riga.IdVendita = PresaComandaAsporto.Instance.Id;
            riga.Uscita = 1;
            Engine
                .Instance
                .LiteDb
                .GetCollection<RigaVendita>()
                .Upsert(riga);

            var uscita = this.Where(x => x.Uscita == 1).FirstOrDefault();
            if (uscita == null)
            {
                uscita = new UscitaVenditaViewModel();
                uscita.Uscita = 1;
                uscita.Righe.Add(riga);
                // This goes through the ordered Add overload, so a new uscita 1 is placed at index
                // 0 when a higher group already exists.
                this.Add(uscita);
            }
            else
                uscita.Righe.Add(riga);

            // ToList copies the empty groups first, because removing items while enumerating the
            // collection itself would throw.
            var uscite = this.Where(x => x.Righe.Count == 0).ToList();
            foreach (var item in uscite)
            {
                this.Remove(item);
            }
        }

        /// <summary>
        /// Deletes the row from LiteDb by Id, removes it from every group using the collection's
        /// equality, and then drops any group left empty.
        /// </summary>
        public void Remove(RigaVendita riga)
        {
            Engine
                .Instance
                .LiteDb
                .GetCollection<RigaVendita>()
                .Delete(riga.Id);

            foreach (var item in this)
                item.Righe.Remove(riga);

            var uscite = this.Where(x => x.Righe.Count == 0).ToList();
            foreach (var item in uscite)
            {
                this.Remove(item);
            }
        }
    }
}
