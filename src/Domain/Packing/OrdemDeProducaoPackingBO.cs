/*
 * Production order for a packing house that turns one pallet of boxes into stock-out movements for
 * the packaging materials listed in a technical sheet. Each movement is valued from the current
 * balance at the packing house's storage location. Atualiza loads the order from a DTO, including
 * the ids of its outgoing invoices. BaixaEstoqueDeEmbalagens and ContabilizaSaidasDeEmbalagens use
 * the order's Id as the origin of what they create, so Id should be set first. Both only build and
 * return objects.
 */
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using System;
using System.Collections.Generic;

namespace Domain.Packing
{
    public class OrdemDeProducaoPackingBO : BasicBO
    {
        #region PROPRIEDADES
        private int? _idPackingHouse;
        public int? IdPackingHouse
        {
            get { return _idPackingHouse; }

            set
            {
                if (_idPackingHouse == value) return;
                _idPackingHouse = value;

                NotifyPropertyChanged(ModelField.IdPackingHouse);
            }
        }

        private int? _idLavouraDeOrigem;
        public int? IdLavouraDeOrigem
        {
            get { return _idLavouraDeOrigem; }

            set
            {
                if (_idLavouraDeOrigem == value) return;
                _idLavouraDeOrigem = value;

                NotifyPropertyChanged(ModelField.IdLavouraDeOrigem);
            }
        }

        private int? _idCliente;
        public int? IdCliente
        {
            get { return _idCliente; }

            set
            {
                if (_idCliente == value) return;
                _idCliente = value;

                NotifyPropertyChanged(ModelField.IdCliente);
            }
        }

        private int? _idProduto;
        public int? IdProduto
        {
            get { return _idProduto; }

            set
            {
                if (_idProduto == value) return;
                _idProduto = value;

                NotifyPropertyChanged(ModelField.IdProduto);
            }
        }

        private int? _idFichaTecnica1;
        public int? IdFichaTecnica1
        {
            get { return _idFichaTecnica1; }

            set
            {
                if (_idFichaTecnica1 == value) return;
                _idFichaTecnica1 = value;

                NotifyPropertyChanged(ModelField.IdFichaTecnica1);
            }
        }

        private int? _idFichaTecnica2;
        public int? IdFichaTecnica2
        {
            get { return _idFichaTecnica2; }

            set
            {
                if (_idFichaTecnica2 == value) return;
                _idFichaTecnica2 = value;

                NotifyPropertyChanged(ModelField.IdFichaTecnica2);
            }
        }

        private int? _idFichaTecnica3;
        public int? IdFichaTecnica3
        {
            get { return _idFichaTecnica3; }

            set
            {
                if (_idFichaTecnica3 == value) return;
                _idFichaTecnica3 = value;

                NotifyPropertyChanged(ModelField.IdFichaTecnica3);
            }
        }

        private DateTime dataDeLancamento;
        public DateTime DataDeLancamento
        {
            get { return dataDeLancamento; }

            set
            {
                if (dataDeLancamento == value) return;
                dataDeLancamento = value;

                NotifyPropertyChanged(ModelField.DataDeLancamento);
            }
        }

        /// <summary>
        /// Ids of outgoing invoices. The setter compares list references, so only a different list
        /// instance triggers a notification.
        /// </summary>
        private List<int> _idsNotasFiscais;
        public List<int> IdsNotasFiscaisDeSaida
        {
            get { return _idsNotasFiscais; }

            set
            {
                if (Object.Equals(_idsNotasFiscais, value)) return;
                _idsNotasFiscais = value;
                NotifyPropertyChanged(ModelField.IdsNotasFiscaisDeSaida);
            }
        }
        #endregion

        #region METODOS
        /// <summary>
        /// Copies every field from the DTO, including Id and TimeStamp. The invoice id list is
        /// replaced by a new list, which always notifies, and is filled only afterwards. Listeners
        /// therefore see an empty list at the moment of notification.
        /// </summary>
        public void Atualiza(DataTransfer.DTO.OrdemDeProducaoPackingDTO ordemDTO)
        {
            Id = ordemDTO.Id;
            IdPackingHouse = ordemDTO.IdPackingHouse;
            IdLavouraDeOrigem = ordemDTO.IdLavouraDeOrigem;
            IdCliente = ordemDTO.IdCliente;
            IdProduto = ordemDTO.IdProduto;
            IdFichaTecnica1 = ordemDTO.IdFichaTecnica1;
            IdFichaTecnica2 = ordemDTO.IdFichaTecnica2;
            IdFichaTecnica3 = ordemDTO.IdFichaTecnica3;
            DataDeLancamento = ordemDTO.DataDeLancamento;
            TimeStamp = ordemDTO.TimeStamp;
            IdsNotasFiscaisDeSaida = new List<int>();
            foreach (var notaFiscalSaida in ordemDTO.NotasFiscaisDeSaida)
            {
                IdsNotasFiscaisDeSaida.Add(notaFiscalSaida.IdNotaFiscalDeSaida);
            }
        }
        #endregion

        #region MOVIMENTACOES DE ESTOQUE
        /// <summary>
        /// Produces one SAIDA movement per sheet item, dated by the local clock and attributed to
        /// the session user. packing.IdLocalDeArmazenagem must have a value, since .Value throws
        /// InvalidOperationException when it is null.
        /// </summary>
        public List<MovimentoDeEstoqueBO> BaixaEstoqueDeEmbalagens(DataTransfer.DTO.PalletDaProducaoPackingDTO pallet, DataTransfer.DTO.FichaTecnicaPackingDTO ficha, DataTransfer.DTO.PackingHouseDTO packing)
        {
            List<MovimentoDeEstoqueBO> movimentos = new List<MovimentoDeEstoqueBO>();

            foreach (DataTransfer.DTO.FichaTecnicaPackingDTO.ItemDTO item in ficha.Itens)
            {

                // The balance is read before any movement in this list is applied. Two sheet items
                // with the same stock item are therefore each valued against the same full
                // balance.
                var saldoEntrada = repositorio.SaldosDeEstoque.ConsultaSaldoAtual(packing.IdLocalDeArmazenagem.Value, item.ItemDeEstoque.Id, null);

                // Boxes times the per-box quantity, rounded to two decimals: 40 boxes × 0.125 =
                // 5.00. The unrounded per-box quantity is recorded as NumeroDeVolumes.
                decimal quantidade = Decimal.Round(pallet.Caixas * item.Quantidade, 2);

                MovimentoDeEstoqueBO movimento = new MovimentoDeEstoqueBO
                {

                    DataEHora = System.DateTime.Now,
                    DataReferencia = System.DateTime.Today,
                    Historico = $"EMBALAMENTO DE {pallet.Caixas} CAIXAS DE {ficha.Descricao} EM {packing.Nome}",
                    IdItem = item.ItemDeEstoque.Id,
                    IdLocal = packing.IdLocalDeArmazenagem.Value,
                    IdOrigem = Id,
                    IdUnidadeDeMedida = item.ItemDeEstoque.UnidadeDeMedida.Id,
                    IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                    Multiplo = decimal.One,
                    Natureza = "SAIDA",
                    NumeroDeVolumes = item.Quantidade,
                    NumeroDocumento = $"Ordem de Produção {Id}",
                    Origem = "Embalamento de caixas packing",
                    Quantidade = quantidade,
                    Repositorio = repositorio,
                };

                // With no balance record, the movement carries zero cost and zero value.
                if (saldoEntrada == null)
                {
                    movimento.CustoMedio = decimal.Zero;
                    movimento.Valor = decimal.Zero;
                }
                else if (movimento.Quantidade == saldoEntrada.Quantidade && movimento.Quantidade != decimal.Zero)
                {
                    // When the movement takes the whole remaining quantity, it also takes the
                    // whole remaining value and derives the cost from it, so no rounding remainder
                    // is left in stock. For example, a balance of 5 units worth 12.34 gives Valor
                    // 12.34 and CustoMedio 2.468. A zero quantity is kept out of this branch so
                    // the division cannot be by zero.
                    movimento.Valor = saldoEntrada.Valor;
                    movimento.CustoMedio = Math.Round(movimento.Valor / movimento.Quantidade, 4);
                }
                else
                {
                    // Otherwise the balance's average cost is applied and the value is rounded to
                    // cents. For example, 3 units at 2.4681 give 7.4043, stored as 7.40.
                    movimento.CustoMedio = saldoEntrada.CustoMedio;
                    movimento.Valor = Decimal.Round(movimento.Quantidade * movimento.CustoMedio, 2);
                }
                movimentos.Add(movimento);

            }

            return movimentos;

        }
        #endregion

        #region CONTABILIZACAO
        /// <summary>
        /// Creates a ledger entry tied to this order's Id and repository, with a fixed origin text.
        /// No other fields or lines are set here.
        /// </summary>
        public LancamentoContabilBO ContabilizaSaidasDeEmbalagens()
        {
            return new LancamentoContabilBO()
            {
                IdOrigem = this.Id,
                Origem = "Baixa de Estoque NF Saída",
                Repositorio = this.repositorio,
            };
        }
        #endregion
    }
}
