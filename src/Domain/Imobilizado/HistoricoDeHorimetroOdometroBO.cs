/*
 * Holds one fixed-asset item with its list of dated hour-meter/odometer readings, and checks a
 * proposed reading against its nearest neighbours in time so that the sequence never goes down.
 * Valida reads both Leituras and Item, so both must be set before it is called. Each property
 * setter skips unchanged values and otherwise raises a change notification through the base class.
 */
using Domain.ContabilidadeGerencial;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Imobilizado
{
    public class HistoricoDeHorimetroOdometroBO : BasicBO
    {
        #region PROPRIEDADES
        /// <summary>
        /// Identifies the asset whose readings are held. Its fleet code and description are read
        /// only to build the error message in Valida.
        /// </summary>
        private ItemDeImobilizado _item;
        public ItemDeImobilizado Item
        {
            get { return _item; }
            set
            {
                if (Object.Equals(_item, value)) return;
                _item = value;
                NotifyPropertyChanged(ModelField.Item);
            }
        }

        /// <summary>
        /// Readings compared by Valida. The setter compares references, so a different list
        /// instance always notifies, while adding to the same list does not.
        /// </summary>
        private List<Leitura> _leituras;
        public List<Leitura> Leituras
        {
            get { return _leituras; }
            set
            {
                if (Object.Equals(_leituras, value)) return;
                _leituras = value;
                NotifyPropertyChanged(ModelField.Leituras);
            }
        }
        #endregion

        #region MÉTODOS
        /// <summary>
        /// Throws if valor is below the closest earlier reading or above the closest later non-zero
        /// reading. Readings dated exactly dataDeReferencia take part in neither check. Example:
        /// with an earlier reading of 100 and a later one of 150, 120 passes while 90 and 160
        /// throw.
        /// </summary>
        public void Valida(DateTime dataDeReferencia, decimal valor)
        {
            var leituraAnterior = Leituras.Where(l => l.DataDeReferencia < dataDeReferencia)
                .OrderByDescending(l => l.DataDeReferencia)
                .FirstOrDefault();

            if (leituraAnterior != null && valor < leituraAnterior.Valor)
                throw new Exception($"Leitura de horímetro/odômetro de {Item.CodigoDeFrota} - {Item.Descricao} inconsistente!");

            var leituraPosterior = Leituras.Where(l => l.DataDeReferencia > dataDeReferencia)
                .OrderBy(l => l.DataDeReferencia)
                .FirstOrDefault();

            // A later value of zero or less is skipped as an upper bound. With an earlier reading
            // of 100 and a later one of 0, any valor of 100 or more passes.
            if (leituraPosterior != null && leituraPosterior.Valor > 0 && valor > leituraPosterior.Valor)
                throw new Exception($"Leitura de horímetro/odômetro de {Item.CodigoDeFrota} - {Item.Descricao} inconsistente!");
        }
        #endregion

        #region SUB-CLASSES
        public class ItemDeImobilizado
        {
            public Int32 Id { get; set; }
            public String CodigoDeFrota { get; set; }
            public String Descricao { get; set; }
        }

        public class Leitura : BasicBO
        {
            #region PROPRIEDADES
            private Int32 _idItemDeImobilizado;
            public Int32 IdItemDeImobilizado
            {
                get { return _idItemDeImobilizado; }
                set
                {
                    if (_idItemDeImobilizado == value) return;
                    _idItemDeImobilizado = value;

                    NotifyPropertyChanged(ModelField.IdItemDeImobilizado);
                }
            }

            private DateTime dataDeReferencia;
            public DateTime DataDeReferencia
            {
                get { return dataDeReferencia; }
                set
                {
                    if (DateTime.Equals(dataDeReferencia, value)) return;
                    // The stored value keeps its clock ticks and is only marked UTC, without
                    // conversion. The equality check above compares ticks only, so a value that
                    // differs just in Kind is not reassigned.
                    dataDeReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc);

                    NotifyPropertyChanged(ModelField.DataDeReferencia);
                }
            }

            private String _origem;
            public String Origem
            {
                get { return _origem; }
                set
                {
                    if (String.Equals(_origem, value, StringComparison.Ordinal)) return;
                    _origem = value;

                    NotifyPropertyChanged(ModelField.Origem);
                }
            }

            private Int32 _idOrigem;
            public Int32 IdOrigem
            {
                get { return _idOrigem; }
                set
                {
                    if (_idOrigem == value) return;
                    _idOrigem = value;

                    NotifyPropertyChanged(ModelField.IdOrigem);
                }
            }

            private String _detalhes;
            public String Detalhes
            {
                get { return _detalhes; }
                set
                {
                    if (String.Equals(_detalhes, value, StringComparison.Ordinal)) return;
                    _detalhes = value;

                    NotifyPropertyChanged(ModelField.Detalhes);
                }
            }

            private Decimal _valor;
            public Decimal Valor
            {
                get { return _valor; }
                set
                {
                    if (Decimal.Equals(_valor, value)) return;
                    _valor = value;

                    NotifyPropertyChanged(ModelField.Valor);
                }
            }
            #endregion
        }

        #endregion
    }
}
