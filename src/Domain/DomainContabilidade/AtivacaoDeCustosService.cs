/*
 * Runs a cost-activation command: its items are sorted by agricultural year and period end and
 * processed one at a time. For each item the service saves an activation record and posts the
 * activation entry for the period's costs. When the command asks to zero the culturas em formação
 * accounts, it also spreads that account's remaining balance over balance years by production,
 * then between sold and stocked quantities, as CMV entries, stock-account entries and value-only
 * stock movements. The five reader properties supply costs, ledger movements, production, sales
 * and stock balances and must be set before AtivaCustos. The command and user id are kept in
 * fields for the private steps, so one instance runs one command at a time.
 */
using DataTransfer.DTO;
using Domain.ControleAgricola;
using Domain.Estoques;
using Domain.interfaces;
using Domain.service;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.ContabilidadeGerencial
{
    public class AtivacaoDeCustosService : BasicService
    {
        ComandoDeAtivacaoDeCustosDTO comando;
        int idUsuario;

        public ICustoAAtivarReader CustoAAtivarReader { get; set; }
        public IMovimentoContabilReader MovimentoContabilReader { get; set; }
        public ISumarioDeProducaoPorAnoDeBalancoReader SumarioDeProducaoReader { get; set; }
        public ISumarioDeVendasPorAnoDeBalancoReader SumarioDeVendasReader { get; set; }
        public ISaldoEmEstoquePorAnoDeBalancoReader SaldoEmEstoqueReader { get; set; }

        public void AtivaCustos(ComandoDeAtivacaoDeCustosDTO comando, int idUsuario)
        {
            // Kept in fields because ativaCustos reads comando.IsZerarContasDeCulturasEmFormacao
            // and ajusta passes idUsuario to the stock movements.
            this.comando = comando;
            this.idUsuario = idUsuario;

            // The command's item list is replaced by a sorted copy, so earlier years, and within a
            // year earlier period ends, are activated first.
            comando.Itens = (from i in comando.Itens
                             orderby i.IdAnoAgricola, i.Periodo.DataFinal
                             select i).ToList();

            // Each item ends with its own SubmitChanges, so an exception stops the loop after
            // earlier items have already been submitted.
            foreach (var itemDeComando in comando.Itens)
            {
                ativaCustos(itemDeComando);
            }
            
        }

        void ativaCustos(ComandoDeAtivacaoDeCustosDTO.ItemDTO itemDeComando)
        {
            // The year and crop are checked before anything is saved for the item: a missing one
            // throws, and so does a crop without a culturas em formação account.
            AnoAgricolaBO anoAgricola = repositorio.AnosAgricolas.ConsultaAno(itemDeComando.IdAnoAgricola);
            if (anoAgricola == null) throw new Exception("Ano agrícola não encontrado!");
            anoAgricola.Repositorio = repositorio;

            CulturaBO cultura = repositorio.Culturas.Consulta(itemDeComando.IdCultura);
            if (cultura == null) throw new Exception("Cultura não encontrada!");
            if (!cultura.IdContaCulturasEmFormacao.HasValue) throw new Exception("Cultura não parametrizada!");
            cultura.Repositorio = repositorio;

            AtivacaoDeCustosBO ativacao = new AtivacaoDeCustosBO
            {
                IdEmpresa = itemDeComando.IdEmpresa,
                IdAnoAgricola = itemDeComando.IdAnoAgricola,
                IdCultura = itemDeComando.IdCultura,
                Repositorio = repositorio
            };
            repositorio.AtivacoesDeCustos.SalvaAtivacao(ativacao);

            List<CustoAAtivarDTO> custos = CustoAAtivarReader.ListaCustosAAtivar(itemDeComando.IdEmpresa, itemDeComando.IdAnoAgricola, itemDeComando.IdCultura, itemDeComando.Periodo);
            // The ledger movements are read before the activation entry is saved, which is why
            // ajusta adds the activated costs on top of their balance.
            IEnumerable<MovimentoContabilDTO> movimentosContabeis = MovimentoContabilReader.ListaMovimentosPorAnoDeBalanco(cultura.IdContaCulturasEmFormacao.Value, itemDeComando.IdEmpresa, itemDeComando.IdAnoAgricola);

            // The activation entry is dated on the last day of the item's period.
            LancamentoContabilBO lancamentoDeAtivacao = ativacao.ContabilizaAtivacao(custos, itemDeComando.Periodo.DataFinal);
            Repositorio.LancamentosContabeis.Salva(lancamentoDeAtivacao);

            if (comando.IsZerarContasDeCulturasEmFormacao)
            {
                ajusta(ativacao, itemDeComando, custos, movimentosContabeis);
            }

            Repositorio.SubmitChanges();
        }

        /// <summary>
        /// Spreads the balance of the crop's culturas em formação account, plus the costs just
        /// activated, over the balance years by production, then within each year between sales
        /// (CMV) and stock.
        /// </summary>
        void ajusta(AtivacaoDeCustosBO ativacao, ComandoDeAtivacaoDeCustosDTO.ItemDTO itemDeComando, List<CustoAAtivarDTO> custos, IEnumerable<MovimentoContabilDTO> movimentosContabeis)
        {
            List<SumarioDeProducaoPorAnoDeBalancoDTO> sumariosDeProducao = SumarioDeProducaoReader.ListaSumarios(itemDeComando.IdEmpresa, itemDeComando.IdAnoAgricola, itemDeComando.IdCultura);
            List<SumarioDeVendasPorAnoDeBalancoDTO> sumariosDeVendas = SumarioDeVendasReader.ListaSumarios(itemDeComando.IdEmpresa, itemDeComando.IdAnoAgricola, itemDeComando.IdCultura);
            List<SaldoEmEstoquePorAnoDeBalancoDTO> saldosEmEstoque = SaldoEmEstoqueReader.ListaSaldos(itemDeComando.IdEmpresa, itemDeComando.IdCultura);

            decimal sumariosDeProducaoTotal = sumariosDeProducao.Any() ? sumariosDeProducao.Sum(p => p.Quantidade) : 0.0m;
            
            // With no production there is nothing to weight by, so the item's pending changes are
            // submitted and nothing is adjusted.
            if (sumariosDeProducaoTotal == 0)
            {
                Repositorio.SubmitChanges();
                return;
            }

            decimal valorAAtivar = custos.Sum(c => c.Valor);
            // The balance is debits minus credits over the account's movements, plus valorAAtivar.
            // Example: movements of 800 debit and 200 credit, with 400 activated, give 1000.
            decimal valorEmCusto = movimentosContabeis.Sum(m => m.ValorDebito - m.ValorCredito) + valorAAtivar;

            if (valorEmCusto == 0) return;

            int mesInicialDoAnoAgricola = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("MES_INICIAL_DO_ANO_AGRICOLA");
            // The agricultural year ends the month before it starts: a start month of 7 gives 6,
            // and 1 or less gives 12.
            int mesFinalDoAnoAgricola = mesInicialDoAnoAgricola <= 1 ? 12 : mesInicialDoAnoAgricola - 1;

            // ToDictionary throws on a repeated year, so production summaries must have one entry
            // per balance year, while sales and stock may have several per year.
            Dictionary<int, SumarioDeProducaoPorAnoDeBalancoDTO> sumariosDeProducaoPorAno = sumariosDeProducao.ToDictionary(p => p.AnoDeBalanco);
            ILookup<int, SumarioDeVendasPorAnoDeBalancoDTO> sumariosDeVendasPorAno = sumariosDeVendas.ToLookup(p => p.AnoDeBalanco);
            ILookup<int, SaldoEmEstoquePorAnoDeBalancoDTO> saldosEmEstoquePorAno = saldosEmEstoque.ToLookup(e => e.AnoDeBalanco);

            // Only movements from the period's final year onward are adjusted, oldest first.
            movimentosContabeis = (from m in movimentosContabeis
                                   where m.AnoDeBalanco >= itemDeComando.Periodo.DataFinal.Year
                                   orderby m.AnoDeBalanco
                                   select m).ToList();

            foreach (var movimentoContabil in movimentosContabeis)
            {
                decimal quantidadeProduzida = sumariosDeProducaoPorAno.ContainsKey(movimentoContabil.AnoDeBalanco) ? sumariosDeProducaoPorAno[movimentoContabil.AnoDeBalanco].Quantidade : 0.0m;
                // A single movement takes the whole balance; otherwise the share is that year's
                // production over all production. With 1000 in cost and production of 600 and 400,
                // the years get 600.00 and 400.00.
                decimal porcentagemDaProducao = movimentosContabeis.Count() == 1 ? 1.0m : quantidadeProduzida / sumariosDeProducaoTotal;
                decimal valorTotalDoAjuste = decimal.Round(valorEmCusto * porcentagemDaProducao, 2);
                if (valorTotalDoAjuste == 0) continue;

                decimal quantidadeVendida = sumariosDeVendasPorAno.Contains(movimentoContabil.AnoDeBalanco) ? sumariosDeVendasPorAno[movimentoContabil.AnoDeBalanco].Sum(v => v.Quantidade) : 0.0m;
                decimal valorEmEstoque = saldosEmEstoquePorAno.Contains(movimentoContabil.AnoDeBalanco) ? saldosEmEstoquePorAno[movimentoContabil.AnoDeBalanco].Sum(e => e.Saldo) : 0.0m;
                // Sold quantity and the summed stock Saldo act as the weights; a year with neither
                // is skipped.
                decimal totalDeSaldos = quantidadeVendida + valorEmEstoque;
                if (totalDeSaldos == 0) continue;

                DateTime dataReferencia = MyDate.UltimoDiaDoMes(mesFinalDoAnoAgricola, movimentoContabil.AnoDeBalanco);

                // The CMV part is the adjustment times the sold share: 600 with 300 sold and 100
                // in stock gives 450.00, leaving 150.00 for stock.
                decimal valorDoAjusteDeCmv = quantidadeVendida == 0 ? 0.0m : decimal.Round(valorTotalDoAjuste * (quantidadeVendida / totalDeSaldos), 2);
                if (valorDoAjusteDeCmv != 0)
                {
                    List<SumarioDeVendasPorAnoDeBalancoDTO> vendas = sumariosDeVendasPorAno[movimentoContabil.AnoDeBalanco].ToList();
                    LancamentoContabilBO lancamentoDeAjusteDeCmv = ativacao.ContabilizaAjusteDeCmv(valorDoAjusteDeCmv, vendas, dataReferencia);

                    Repositorio.LancamentosContabeis.Salva(lancamentoDeAjusteDeCmv);
                }

                if (valorEmEstoque != 0)
                {
                    decimal valorAAjustarNoEstoque = valorTotalDoAjuste - valorDoAjusteDeCmv;
                    List<decimal> valoresDeAjustePorContaDeEstoque = new List<decimal>();

                    List<SaldoEmEstoquePorAnoDeBalancoDTO> saldosEmEstoqueDoAno = saldosEmEstoquePorAno[movimentoContabil.AnoDeBalanco].ToList();

                    foreach (var saldoEmEstoqueDoAno in saldosEmEstoqueDoAno)
                    {
                        // Each balance gets a rounded share of the stock part in proportion to its
                        // Saldo. The rounding difference is added to the last balance so that
                        // stock plus CMV equals valorTotalDoAjuste. For example, 100 over three
                        // equal balances gives 33.33, 33.33 and 33.34.
                        decimal valorAjustado = decimal.Round(valorAAjustarNoEstoque * (saldoEmEstoqueDoAno.Saldo / valorEmEstoque), 2);
                        valoresDeAjustePorContaDeEstoque.Add(valorAjustado);
                    }

                    decimal somaDosAjustesDeSaldo = valoresDeAjustePorContaDeEstoque.Sum() + valorDoAjusteDeCmv;
                    decimal ultimoAjuste = valorTotalDoAjuste - somaDosAjustesDeSaldo;
                    if (ultimoAjuste != 0)
                        valoresDeAjustePorContaDeEstoque[valoresDeAjustePorContaDeEstoque.Count - 1] += ultimoAjuste;

                    LancamentoContabilBO lancamentoDeAjusteDeEstoque = ativacao.ContabilizaAjusteFinanceiroDeEstoque(saldosEmEstoqueDoAno, valoresDeAjustePorContaDeEstoque, dataReferencia);
                    Repositorio.LancamentosContabeis.Salva(lancamentoDeAjusteDeEstoque);

                    // One value-only stock movement is saved per balance, carrying the same amount
                    // as that balance's ledger leg.
                    for (int i = 0; i < saldosEmEstoqueDoAno.Count; i++)
                    {
                        SaldoEmEstoquePorAnoDeBalancoDTO saldoDeEstoque = saldosEmEstoqueDoAno[i];
                        decimal valorDoAjuste = valoresDeAjustePorContaDeEstoque[i];
                        MovimentoDeEstoqueBO movimento = ativacao.CriaMovimentoDeAjusteFinanceiroDeEstoque(saldoDeEstoque, idUsuario, valorDoAjuste, dataReferencia);
                        Repositorio.MovimentosDeEstoque.SalvaMovimento(movimento);
                    }
                }
            }
        }
    }
}
