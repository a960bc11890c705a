/*
 * Holds the observable state of one table as GridTableView draws it. Id is the cell's main text
 * and Stato picks its colour. IdPadre is shown for Unito, Coperti is shown for states ordered at
 * or after Paga, and a non-empty IdOrario fills the bottom line. Every property except IdVendita
 * and DataModifica goes through SetProperty, so bindings are told when a value actually changes.
 */
using Zennebex.Cassa.Domain;
using System;
using Xamarin.CommunityToolkit.ObjectModel;

namespace pririto.Models
{
    public class TavoloViewModel : ObservableObject, IServizioTavolo
    {
        private string _id;

        public string Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        private string _idPadre;
        public string IdPadre
        {
            get => _idPadre;
            set => SetProperty(ref _idPadre, value);
        }

        private string _suffisso;
        public string Suffisso
        {
            get => _suffisso;
            set => SetProperty(ref _suffisso, value);
        }

        private string _prefisso;
        public string Prefisso
        {
            get => _prefisso;
            set => SetProperty(ref _prefisso, value);
        }

        private int _numero;
        public int Numero
        {
            get => _numero;
            set => SetProperty(ref _numero, value);
        }

        private string _idOrario;
        public string IdOrario
        {
            get => _idOrario;
            set => SetProperty(ref _idOrario, value);
        }

        private int _idSala;
        public int IdSala
        {
            get => _idSala;
            set => SetProperty(ref _idSala, value);
        }

        /// <summary>
        /// These are plain auto-properties: setting them raises no PropertyChanged, so bound views
        /// do not refresh from them.
        /// </summary>
        public string IdVendita { get; set; }
        public DateTime DataModifica { get; set; }

        /// <summary>
        /// Redraw compares this value with Paga using &gt;=, so the order of the enum's members
        /// decides which tables show coperti.
        /// </summary>
        private StatoTavolo stato;
        public StatoTavolo Stato
        {
            get => stato;
            set => SetProperty(ref stato, value);
        }

        private int _coperti;
        public int Coperti
        {
            get => _coperti;
            set => SetProperty(ref _coperti, value);
        }

        private string _nome;
        public string Nome
        {
            get => _nome;
            set => SetProperty(ref _nome, value);
        }
    }
}
