/*
 * Maintenance record for a fixed-asset item, with child items whose link fields follow the parent.
 * AdicionaItem stamps each child with the parent's Id and repository and subscribes the child's
 * ManutencaoChanged to the parent's PropertyChanged, so later changes to those two values are
 * copied into every attached child. RemoveItem undoes the subscription. Children added to Itens
 * directly miss this wiring. Atualiza overwrites the header from a DTO and then replaces every
 * child.
 */
using Domain.Pessoas;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Domain.Imobilizado
{
    public class ManutencaoDeAtivoFixoBO : BasicBO
    {
        #region PROPRIEDADES
        private string _tipo;
        public string Tipo
        {
            get { return _tipo; }
            set
            {
                if (_tipo == value) return;
                _tipo = value;
                NotifyPropertyChanged(ModelField.Tipo);
            }
        }

        private int _idItemDeImobilizado;
        public int IdItemDeImobilizado
        {
            get { return _idItemDeImobilizado; }
            set
            {
                if (_idItemDeImobilizado == value) return;
                _idItemDeImobilizado = value;
                NotifyPropertyChanged(ModelField.IdItemDeImobilizado);
            }
        }

        private DateTime _dataDeReferencia;
        public DateTime DataReferencia
        {
            get { return _dataDeReferencia; }
            set
            {
                if (DateTime.Equals(_dataDeReferencia, value)) return;
                _dataDeReferencia = value;
                NotifyPropertyChanged(ModelField.DataReferencia);
            }
        }

        private string _notas;
        public string Notas
        {
            get { return _notas; }
            set
            {
                if (_notas == value) return;
                _notas = value;
                NotifyPropertyChanged(ModelField.Notas);
            }
        }

        /// <summary>
        /// Both values null counts as equal, so assigning null over null raises no notification.
        /// </summary>
        private int? _horimetroOdometro;
        public int? HorimetroOdometro
        {
            get { return _horimetroOdometro; }
            set
            {
                if (Nullable<int>.Equals(_horimetroOdometro, value)) return;
                _horimetroOdometro = value;
                NotifyPropertyChanged(ModelField.HorimetroOdometro);
            }
        }

        private int _idAnoAgricola;
        public int IdAnoAgricola
        {
            get { return _idAnoAgricola; }
            set
            {
                if (_idAnoAgricola == value) return;
                _idAnoAgricola = value;
                NotifyPropertyChanged(ModelField.IdAnoAgricola);
            }
        }




        private int? _idFornecedor;
        public int? IdFornecedor
        {
            get { return _idFornecedor; }
            set
            {
                if (Nullable<int>.Equals(_idFornecedor, value)) return;
                _idFornecedor = value;
                NotifyPropertyChanged(ModelField.IdFornecedor);
            }
        }

        /// <summary>
        /// Created once and exposed only as a reference. Callers can still change the list, but
        /// doing so bypasses the subscription handled by AdicionaItem and RemoveItem.
        /// </summary>
        private List<Item> _itens = new List<Item>();
        public List<Item> Itens { get { return _itens; } }

        #endregion

        #region MÉTODOS

        /// <summary>
        /// The child receives the current Id and repository before it is listed. Any IdManutencao
        /// already on the item is overwritten. Adding the same item twice lists it twice and
        /// subscribes its handler twice.
        /// </summary>
        public void AdicionaItem(Item item)
        {
            item.IdManutencao = Id;
            item.Repositorio = Repositorio;
            PropertyChanged += item.ManutencaoChanged;
            Itens.Add(item);
        }

        public void AdicionaItens(IEnumerable<Item> itens)
        {
            foreach (var item in itens)
                AdicionaItem(item);
        }

        /// <summary>
        /// Unsubscribes first. Itens.Remove drops only the first matching entry, so an item added
        /// twice stays listed once.
        /// </summary>
        public void RemoveItem(Item item)
        {
            PropertyChanged -= item.ManutencaoChanged;
            Itens.Remove(item);
        }

        /// <summary>
        /// Accepts null as nothing to remove. AdicionaItens, by contrast, enumerates its argument
        /// directly.
        /// </summary>
        public void RemoveItens(IEnumerable<Item> itens)
        {
            if (itens == null)
                return;

            foreach (var item in itens)
                RemoveItem(item);
        }

        /// <summary>
        /// Copies the header fields, then discards all current children and rebuilds them from the
        /// DTO. The new children are new objects, so references held elsewhere to the old ones are
        /// no longer linked to this parent.
        /// </summary>
        public void Atualiza(DataTransfer.DTO.ManutencaoDeAtivoFixoDTO manutencaoDTO)
        {
            TimeStamp = manutencaoDTO.TimeStamp;
            DataReferencia = manutencaoDTO.DataReferencia;
            HorimetroOdometro = manutencaoDTO.HorimetroOdometro;
            IdAnoAgricola = manutencaoDTO.IdAnoAgricola;
            // A DTO without a supplier sets IdFornecedor to null instead of throwing.
            IdFornecedor = manutencaoDTO.Fornecedor?.Id;
            IdItemDeImobilizado = manutencaoDTO.ItemDeImobilizado.Id;
            Notas = manutencaoDTO.Notas;
            Tipo = manutencaoDTO.Tipo;

            // ToList takes a snapshot because RemoveItem removes from Itens. Enumerating the live
            // list while removing from it would throw InvalidOperationException.
            RemoveItens(Itens.ToList());
            foreach (var itemDTO in manutencaoDTO.Itens)
            {
                var item = new Item
                {
                    Descricao = itemDTO.Descricao,
                    Id = itemDTO.Id,
                    IdManutencao = itemDTO.IdManutencao,
                    Quantidade = itemDTO.Quantidade,
                    Unidade = itemDTO.Unidade,
                    Valor = itemDTO.Valor,

                };

                // AdicionaItem replaces the IdManutencao just copied from the DTO with this
                // record's Id, so every rebuilt child ends up linked here.
                AdicionaItem(item);
            }
        }
        #endregion

        #region SUB-CLASSES
        public class Item : BasicBO
        {
            #region PROPRIEDADES
            private int _idManutencao;
            public int IdManutencao
            {
                get { return _idManutencao; }
                set
                {
                    if (_idManutencao == value) return;
                    _idManutencao = value;
                    NotifyPropertyChanged(ModelField.IdManutencao);
                }
            }

            private string _descricao;
            public string Descricao
            {
                get { return _descricao; }
                set
                {
                    if (_descricao == value) return;
                    _descricao = value;
                    NotifyPropertyChanged(ModelField.Descricao);
                }
            }

            private decimal _quantidade;
            public decimal Quantidade
            {
                get { return _quantidade; }
                set
                {
                    if (Decimal.Equals(_quantidade, value)) return;
                    _quantidade = value;
                    NotifyPropertyChanged(ModelField.Quantidade);
                }
            }



            private string _unidade;
            public string Unidade
            {
                get { return _unidade; }
                set
                {
                    if (_unidade == value) return;
                    _unidade = value;
                    NotifyPropertyChanged(ModelField.Unidade);
                }
            }

            private decimal _valor;
            public decimal Valor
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

            #region MÉTODOS
            /// <summary>
            /// Handler attached by AdicionaItem. It reacts only to changes named "Id" and
            /// "Repositorio", copying the new value from the sender as the parent record, and
            /// ignores every other property name.
            /// </summary>
            public void ManutencaoChanged(Object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdManutencao = (sender as ManutencaoDeAtivoFixoBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as ManutencaoDeAtivoFixoBO).Repositorio;
                        break;
                }
            }
            #endregion


        }
        #endregion
    }
}
