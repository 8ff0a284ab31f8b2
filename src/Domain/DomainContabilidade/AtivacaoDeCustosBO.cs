/*
 * Builds the accounting entries and the stock movement used to activate a crop's costs in an
 * agricultural year. The company, year and crop ids select the context. The year and crop are
 * loaded lazily from the repository and cached. Each Contabiliza method turns the amounts it is
 * given into a LancamentoContabilBO whose debit and credit legs offset each other against the
 * crop's culturas em formação account. The methods only build objects and the caller saves them,
 * and every entry or movement built here is subscribed to this object's PropertyChanged event
 * before it is returned.
 */
using DataTransfer.DTO;
using Domain.ControleAgricola;
using Domain.Estoques;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.ContabilidadeGerencial
{
    public class AtivacaoDeCustosBO : BasicBO
    {
        int idAnoAgricola;
        int idCultura;

        /// <summary>
        /// Lazily loaded copies of the year and crop; null means the next read of AnoAgricola or
        /// Cultura reloads them from the repository.
        /// </summary>
        AnoAgricolaBO anoAgricola;
        CulturaBO cultura;

        int idEmpresa;

        public int IdEmpresa
        {
            get { return idEmpresa; }
            set { if (idEmpresa == value) return; idEmpresa = value; NotifyPropertyChange(nameof(IdEmpresa)); }
        }

        public int IdAnoAgricola
        {
            get { return idAnoAgricola; }
            set
            {
                // Setting the same id does nothing, so no notifications fire and the cached year
                // is kept.
                if (idAnoAgricola == value) return;

                idAnoAgricola = value;

                // Cultura is notified along with AnoAgricola; the cache is cleared only after
                // these notifications, so a handler that reads AnoAgricola while they run still
                // gets the previously loaded year.
                NotifyPropertyChange(nameof(AnoAgricola));
                NotifyPropertyChange(nameof(Cultura));
                NotifyPropertyChange(nameof(IdAnoAgricola));

                anoAgricola = null;
            }
        }

        public int IdCultura
        {
            get { return idCultura; }
            set
            {
                if (idCultura == value) return;

                idCultura = value;

                NotifyPropertyChange(nameof(Cultura));
                NotifyPropertyChange(nameof(IdCultura));

                cultura = null;
            }
        }

        public AnoAgricolaBO AnoAgricola
        {
            get
            {
                // Returns the cached year when present; otherwise loads it by idAnoAgricola,
                // throws when the repository has none, and gives it the same repository so its own
                // lookups go through it.
                if (anoAgricola != null) return anoAgricola;

                anoAgricola = repositorio.AnosAgricolas.ConsultaAno(idAnoAgricola);
                if (anoAgricola == null) throw new Exception("Ano não encontrado!");

                anoAgricola.Repositorio = repositorio;

                return anoAgricola;
            }
        }

        public CulturaBO Cultura
        {
            get
            {
                // Same lazy load as AnoAgricola, keyed by idCultura and throwing when the crop is
                // not found.
                if (cultura != null) return cultura;

                cultura = repositorio.Culturas.Consulta(idCultura);
                if (cultura == null) throw new Exception("Cultura não encontrada!");

                cultura.Repositorio = repositorio;

                return cultura;
            }
        }

        /// <summary>
        /// Builds one entry that moves each cost into the crop's culturas em formação account. A
        /// positive cost is credited to its own account, a negative one is debited, and zero costs
        /// are skipped. The crop account takes one debit for the positive total and one credit for
        /// the negative total. Example: costs 100, 50 and -30 give sumPositive 150, sumNegative 30
        /// and Valor 180, with credits 100 + 50 + 30 and debits 30 + 150, so both sides total 180.
        /// </summary>
        public LancamentoContabilBO ContabilizaAtivacao(IEnumerable<CustoAAtivarDTO> custos, DateTime dataDeReferencia)
        {
            // Throws when the crop has no culturas em formação account, treating null and 0 alike;
            // the other Contabiliza methods check the same way.
            if (!Cultura.IdContaCulturasEmFormacao.HasValue || Cultura.IdContaCulturasEmFormacao == 0)
                throw new Exception("Conta contábil de culturas em formação não atribuída para " + Cultura.Nome + "!");

            // custos is enumerated here twice and again in the loop, so it must yield the same
            // items each time.
            decimal sumPositive = custos.Where(t => t.Valor > 0).Select(t => t.Valor).Sum();
            decimal sumNegative = custos.Where(t => t.Valor < 0).Select(t => -t.Valor).Sum();

            LancamentoContabilBO lancamento = new LancamentoContabilBO
            {
                DataReferencia = dataDeReferencia,
                Historico = $"ATIVAÇÃO DOS CUSTOS DE {Cultura.Nome} - {AnoAgricola.AnoFormatado}",
                IdAnoAgricola = IdAnoAgricola,
                IdEmpresa = IdEmpresa,
                Origem = "Ativação de custos",
                IsTransferenciaDeSaldo = false,
                Valor = sumPositive + sumNegative,
            };

            PropertyChanged += lancamento.OrigemChanged;

            foreach (var custo in custos)
            {
                if (custo.Valor == 0) continue;

                LancamentoContabilBO.Partida partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = custo.IdContaContabil,
                    ValorDebito = custo.Valor < 0 ? -custo.Valor : null,
                    ValorCredito = custo.Valor > 0 ? custo.Valor : null
                };

                lancamento.AdicionaPartida(partida);
            }

            // The crop-account legs are added only for non-zero totals, so a list with only
            // positive costs produces no credit leg on that account.
            if (sumPositive != 0)
            {
                LancamentoContabilBO.Partida partida = new LancamentoContabilBO.Partida();
                partida.IdContaContabil = Cultura.IdContaCulturasEmFormacao.Value;
                partida.ValorDebito = sumPositive;
                lancamento.AdicionaPartida(partida);
            }

            if (sumNegative != 0)
            {
                LancamentoContabilBO.Partida partida = new LancamentoContabilBO.Partida();
                partida.IdContaContabil = Cultura.IdContaCulturasEmFormacao.Value;
                partida.ValorCredito = sumNegative;
                lancamento.AdicionaPartida(partida);
            }

            return lancamento;
        }

        /// <summary>
        /// Posts a CMV adjustment of valor. The crop account takes the whole amount, credited when
        /// positive and debited when negative. The CMV account takes the opposite side, split
        /// across the sales by quantity, and each leg is tagged with the sale's business unit.
        /// Valor on the entry is the absolute amount.
        /// </summary>
        public LancamentoContabilBO ContabilizaAjusteDeCmv(decimal valor, IEnumerable<SumarioDeVendasPorAnoDeBalancoDTO> vendas, DateTime dataDeReferencia)
        {
            if (!Cultura.IdContaCulturasEmFormacao.HasValue || Cultura.IdContaCulturasEmFormacao == 0)
                throw new Exception("Conta contábil de culturas em formação não atribuída para " + Cultura.Nome + "!");
            if (!Cultura.IdContaCmv.HasValue || Cultura.IdContaCmv == 0)
                throw new Exception("Conta contábil de CMV não atribuída para " + Cultura.Nome + "!");

            decimal sumVendas = vendas.Sum(v => v.Quantidade);
            decimal valorRateado = 0;
            // Counts down so that the pre-decrement in the loop reaches zero exactly on the last
            // sale.
            int vendasRestantes = vendas.Count();

            LancamentoContabilBO lancamento = new LancamentoContabilBO
            {
                DataReferencia = dataDeReferencia,
                Historico = $"AJUSTE DE CMV DE {Cultura.Nome} - {AnoAgricola.AnoFormatado}",
                IdAnoAgricola = IdAnoAgricola,
                IdEmpresa = IdEmpresa,
                Origem = "Ativação de custos",
                Valor = Math.Abs(valor)
            };

            PropertyChanged += lancamento.OrigemChanged;

            var partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = Cultura.IdContaCulturasEmFormacao.Value,
                ValorDebito = valor < 0 ? -valor : null,
                ValorCredito = valor > 0 ? valor : null,
            };
            lancamento.AdicionaPartida(partida);

            foreach (var venda in vendas)
            {
                // Every sale except the last gets its share rounded to two places, and the last
                // takes what is left, so the CMV legs sum exactly to |valor|. With valor 100 and
                // three sales of equal quantity the shares are 33.33, 33.33, then 100 - 66.66 =
                // 33.34.
                decimal valorDaVenda = --vendasRestantes == 0 ? Math.Abs(valor) - valorRateado : decimal.Round(Math.Abs(valor) * venda.Quantidade / sumVendas, 2);
                valorRateado += valorDaVenda;

                partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = Cultura.IdContaCmv.Value,
                    IdUnidadeDeNegocios = venda.IdUnidadeDeNegocio,
                    ValorDebito = valor > 0 ? valorDaVenda : null,
                    ValorCredito = valor < 0 ? valorDaVenda : null,
                };

                lancamento.AdicionaPartida(partida);
            }

            return lancamento;
        }
        /// <summary>
        /// Posts one stock-cost adjustment. The crop account takes the sum of the adjustments,
        /// credited when positive and debited when negative, and each stock balance's account takes
        /// its own adjustment on the opposite side. Balances and amounts are paired by position, so
        /// valoresDosAjustes needs at least as many entries as saldosEmEstoque; reading past the
        /// end of the list throws.
        /// </summary>
        public LancamentoContabilBO ContabilizaAjusteFinanceiroDeEstoque(IEnumerable<SaldoEmEstoquePorAnoDeBalancoDTO> saldosEmEstoque, List<decimal> valoresDosAjustes, DateTime dataDeReferencia)
        {
            if (!Cultura.IdContaCulturasEmFormacao.HasValue || Cultura.IdContaCulturasEmFormacao == 0)
                throw new Exception("Conta contábil de culturas em formação não atribuída para " + Cultura.Nome + "!");

            decimal valor = valoresDosAjustes.Sum();

            LancamentoContabilBO lancamento = new LancamentoContabilBO
            {
                DataReferencia = dataDeReferencia,
                Historico = $"AJUSTE DE CUSTO MÉDIO DE {Cultura.Nome} - {AnoAgricola.AnoFormatado} (ATIVAÇÃO DOS CUSTOS)",
                IdAnoAgricola = IdAnoAgricola,
                IdEmpresa = IdEmpresa,
                Origem = "Ativação de custos",
                IsTransferenciaDeSaldo = true,
                Valor = Math.Abs(valor)
            };

            PropertyChanged += lancamento.OrigemChanged;

            var partida = new LancamentoContabilBO.Partida
            {
                IdContaContabil = Cultura.IdContaCulturasEmFormacao.Value,
                ValorDebito = valor < 0 ? -valor : null,
                ValorCredito = valor > 0 ? valor : null,
            };
            lancamento.AdicionaPartida(partida);

            // Count and ElementAt enumerate saldosEmEstoque again on each pass, so the sequence
            // must keep a stable order.
            for (int i = 0; i < saldosEmEstoque.Count(); i++)
            {
                var saldo = saldosEmEstoque.ElementAt(i);
                decimal valorAjuste = valoresDosAjustes[i];

                partida = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = saldo.IdContaContabil,
                    ValorDebito = valorAjuste > 0 ? valorAjuste : null,
                    ValorCredito = valorAjuste < 0 ? -valorAjuste : null,
                };

                lancamento.AdicionaPartida(partida);
            }

            return lancamento;
        }
        /// <summary>
        /// Builds a stock movement that changes value only: quantity, volumes and average cost are
        /// zero, while item, location and unit come from the balance. A positive valor is an
        /// ENTRADA and zero or negative is a SAIDA, with Valor always the absolute amount.
        /// DataEHora records the current clock time, while DataReferencia is the accounting date
        /// passed in.
        /// </summary>
        public MovimentoDeEstoqueBO CriaMovimentoDeAjusteFinanceiroDeEstoque(SaldoEmEstoquePorAnoDeBalancoDTO saldoDeEstoque, int idUsuario, decimal valor, DateTime dataDeReferencia)
        {
            MovimentoDeEstoqueBO movimento = new MovimentoDeEstoqueBO
            {
                CustoMedio = 0,
                DataEHora = DateTime.Now,
                DataReferencia = dataDeReferencia,
                Historico = $"AJUSTE DE CUSTO MÉDIO DE {Cultura.Nome} - {AnoAgricola.AnoFormatado} (ATIVAÇÃO DOS CUSTOS)",
                IdItem = saldoDeEstoque.IdItem,
                IdLocal = saldoDeEstoque.IdLocal,
                IdUnidadeDeMedida = saldoDeEstoque.IdUnidadeDeMedida,
                IdUnidadeDeVolume = saldoDeEstoque.IdUnidadeDeMedida,
                IdUsuario = idUsuario,
                Multiplo = 1,
                Natureza = valor > 0 ? "ENTRADA" : "SAIDA",
                NumeroDeVolumes = 0.0m,
                NumeroDocumento = string.Empty,
                Origem = "Ativação de custos",
                Quantidade = 0,
                Valor = Math.Abs(valor)
            };

            PropertyChanged += movimento.OrigemChanged;

            return movimento;
        }
    }
}
