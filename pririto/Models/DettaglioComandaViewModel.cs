/*
 * Keeps an order's rows grouped by course, each course a UscitaVenditaViewModel, and mirrors row
 * changes into the local LiteDB RigaVendita collection. Adding a row first removes any row with
 * the same Id from every course. It then stamps the row with PresaComanda's current sale Id and
 * the target course, upserts it, and files it under that course, creating the course when missing.
 * Removing deletes the row from the store and from the courses. Both paths then drop any course
 * left empty.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using LiteDB;

using Zennebex.Cassa.Domain;
using Zennebex.Servizio.Infrastructure;

namespace pririto.Models
{
    public class DettaglioComandaViewModel : ObservableCollection<UscitaVenditaViewModel>
    {
        /// <summary>
        /// The new modifier hides the base Add, so this runs only when called through this type.
        /// Example with courses 1 and 3: adding 2 inserts at index 1, giving 1,2,3; adding 4
        /// appends. Any exception is swallowed and the item is not added.
        /// </summary>
        public new void Add(UscitaVenditaViewModel item)
        {
            try
            {
                if (Count > 0)
                {
                    // The position after the earlier courses; Count when no later course exists.
                    int index = this.Count(x => x.Uscita < item.Uscita);
                    if (index < Count)
                    {
                        Insert(index, item);
                    }
                    else {
                        base.Add(item);
                    }
                }
                else {
                    base.Add(item);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Duplicates are matched by row Id, so re-adding an existing row moves it to the given
        /// course.
        /// </summary>
        public void Add(RigaVendita riga, int uscita)
        {
            foreach (UscitaVenditaViewModel item in this)
            {
                var dup = item.Righe.Where(x => x.Id == riga.Id).FirstOrDefault();
                if (dup != null)
                {
                    item.Righe.Remove(dup);
                }
            }

            riga.IdVendita = PresaComanda.Instance.Id;
            riga.Uscita = uscita;
            Engine.Instance.LiteDb.GetCollection<RigaVendita>().Upsert(riga);

            var u = this.Where(x => x.Uscita == uscita).FirstOrDefault();
            if (u == null)
            {
                u = new UscitaVenditaViewModel();
                u.Uscita = uscita;
                u.Righe.Add(riga);
                Add(u);
            }
            else
            {
                u.Righe.Add(riga);
            }

            // ToList snapshots the empty courses so removing them does not alter the sequence
            // being enumerated; a course emptied by the duplicate removal above disappears here.
            foreach (var item in this.Where(x => x.Righe.Count == 0).ToList())
            {
                Remove(item);
            }
        }
        /// <summary>
        /// Deletes from the store by Id, then removes the row from each course's list.
        /// </summary>
        public void Remove(RigaVendita riga)
        {
            Engine.Instance.LiteDb.GetCollection<RigaVendita>().Delete(riga.Id);
            foreach (UscitaVenditaViewModel item in this)
            {
                item.Righe.Remove(riga);
            }

            foreach (var item in this.Where(x => x.Righe.Count == 0).ToList())
            {
                Remove(item);
            }
        }
    }
}
