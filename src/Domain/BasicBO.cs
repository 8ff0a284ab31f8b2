/*
 * Base for business objects, holding an Id and a Repositorio reference. Changes to either are
 * announced through INotifyPropertyChanged, and the OrigemChanged handlers of LancamentoContabilBO
 * and MovimentoDeEstoqueBO listen for these announcements. When Tabela.AtribuiIds numbers a row,
 * its subscribers receive the new Id.
 */
using System.ComponentModel;

namespace Domain
{
    public class BasicBO : INotifyPropertyChanged
    {
        #region CAMPOS
        protected Repositorio repositorio;
        private int id;
        #endregion

        #region PROPRIEDADES
        public event PropertyChangedEventHandler PropertyChanged;

        public int Id
        {
            get { return id; }
            set
            {
                // Returning early on an unchanged value means subscribers hear only real changes.
                if (id == value) return;
                id = value;
                NotifyPropertyChange(nameof(Id));
            }
        }

        public Repositorio Repositorio
        {
            get { return repositorio; }
            set
            {
                // object.Equals also handles null on either side.
                if (object.Equals(repositorio, value)) return;
                repositorio = value;
                NotifyPropertyChange(nameof(Repositorio));
            }
        }

        /// <summary>
        /// Plain auto-property, so setting it raises no notification.
        /// </summary>
        public byte[] TimeStamp { get; set; }
        #endregion

        #region MÉTODOS
        protected void NotifyPropertyChanged(ModelField campo)
        {
            // Uses the field's string form as the property name that subscribers compare against.
            NotifyPropertyChange(campo.ToString());
        }

        protected void NotifyPropertyChange(string propriedade)
        {
            // With no subscribers the event is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propriedade));
        }
        #endregion
    }
}
