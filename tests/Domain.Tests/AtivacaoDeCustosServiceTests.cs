/*
 * Exercises cost activation against an in-memory repository and in-memory readers. The constructor
 * seeds costs, account movements, production, sales and stock for company 1, agricultural year 1
 * and culture 2. Each test then calls AtivaCustos or ContabilizaAjusteDeCmv and reads back what
 * the repository recorded. Expected amounts, accounts and entry order are written out in full, so
 * any change in how they are derived shows up here. xUnit builds a fresh instance for each test,
 * so the culture changed in the last test does not carry over.
 */
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;
using Domain.readers;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Domain.Tests
{
    public class AtivacaoDeCustosServiceTests
    {
        readonly Repositorio repositorio = new Repositorio();
        /// <summary>
        /// Accounts 900 (culturas em formação) and 800 (CMV) are the accounts that the expected
        /// partidas are checked against.
        /// </summary>
        readonly CulturaBO cultura = new CulturaBO { Id = 2, Nome = "MAÇÃ", IdContaCulturasEmFormacao = 900, IdContaCmv = 800 };
        readonly AtivacaoDeCustosService servico;

        public AtivacaoDeCustosServiceTests()
        {
            repositorio.AnosAgricolas.Add(new AnoAgricolaBO { Id = 1, AnoFormatado = "2025/2026" });
            repositorio.AnosAgricolas.Add(new AnoAgricolaBO { Id = 3, AnoFormatado = "2026/2027" });
            repositorio.Culturas.Add(cultura);
            // Sets month 7 as the start of the agricultural year; the zeroing test expects 30 June
            // 2026, the last day of the month before it.
            repositorio.ParametrosDeSistema.Add("MES_INICIAL_DO_ANO_AGRICOLA", "7");
            // Only the first two costs fall inside the May 2026 period that Item uses; the 999
            // dated 1 June appears in no expected amount. The 750 movement on account 900, the
            // production of 100, the sales of 40 and the stock of 60 matter only when zeroing is
            // requested.
            servico = new AtivacaoDeCustosService
            {
                Repositorio = repositorio,
                CustoAAtivarReader = new CustoAAtivarReaderEmMemoria
                {
                    new CustoAAtivarDTO { IdEmpresa = 1, IdAnoAgricola = 1, IdCultura = 2, Data = new DateTime(2026, 5, 10), IdContaContabil = 101, Valor = 300 },
                    new CustoAAtivarDTO { IdEmpresa = 1, IdAnoAgricola = 1, IdCultura = 2, Data = new DateTime(2026, 5, 20), IdContaContabil = 102, Valor = -50 },
                    new CustoAAtivarDTO { IdEmpresa = 1, IdAnoAgricola = 1, IdCultura = 2, Data = new DateTime(2026, 6, 1), IdContaContabil = 103, Valor = 999 },
                },
                MovimentoContabilReader = new MovimentoContabilReaderEmMemoria
                {
                    new MovimentoContabilDTO { IdContaContabil = 900, IdEmpresa = 1, IdAnoAgricola = 1, AnoDeBalanco = 2026, ValorDebito = 750 },
                },
                SumarioDeProducaoReader = new SumarioDeProducaoPorAnoDeBalancoReaderEmMemoria
                {
                    new SumarioDeProducaoPorAnoDeBalancoDTO { IdEmpresa = 1, IdAnoAgricola = 1, IdCultura = 2, AnoDeBalanco = 2026, Quantidade = 100 },
                },
                SumarioDeVendasReader = new SumarioDeVendasPorAnoDeBalancoReaderEmMemoria
                {
                    new SumarioDeVendasPorAnoDeBalancoDTO { IdEmpresa = 1, IdAnoAgricola = 1, IdCultura = 2, AnoDeBalanco = 2026, IdUnidadeDeNegocio = 5, Quantidade = 30 },
                    new SumarioDeVendasPorAnoDeBalancoDTO { IdEmpresa = 1, IdAnoAgricola = 1, IdCultura = 2, AnoDeBalanco = 2026, IdUnidadeDeNegocio = 6, Quantidade = 10 },
                },
                SaldoEmEstoqueReader = new SaldoEmEstoquePorAnoDeBalancoReaderEmMemoria
                {
                    new SaldoEmEstoquePorAnoDeBalancoDTO { IdEmpresa = 1, IdCultura = 2, AnoDeBalanco = 2026, IdContaContabil = 501, IdItem = 7, Saldo = 45 },
                    new SaldoEmEstoquePorAnoDeBalancoDTO { IdEmpresa = 1, IdCultura = 2, AnoDeBalanco = 2026, IdContaContabil = 502, IdItem = 8, Saldo = 15 },
                },
            };
        }

        /// <summary>
        /// Always uses company 1 and May 2026 and varies only the year and the culture, so ids
        /// missing from the repository can reach the error checks.
        /// </summary>
        static ComandoDeAtivacaoDeCustosDTO.ItemDTO Item(int idAnoAgricola, int idCultura = 2)
        {
            return new ComandoDeAtivacaoDeCustosDTO.ItemDTO
            {
                IdEmpresa = 1,
                IdAnoAgricola = idAnoAgricola,
                IdCultura = idCultura,
                Periodo = new Periodo { DataInicial = new DateTime(2026, 5, 1), DataFinal = new DateTime(2026, 5, 31) },
            };
        }

        /// <summary>
        /// Turns partidas into tuples so that Assert.Equal compares them in order, including which
        /// side, debit or credit, carries each value.
        /// </summary>
        static IEnumerable<(int, int?, decimal?, decimal?)> Partidas(LancamentoContabilBO lancamento)
        {
            return lancamento.Partidas.Select(p => (p.IdContaContabil, p.IdUnidadeDeNegocios, p.ValorDebito, p.ValorCredito));
        }

        [Fact]
        public void AtivaOsCustosDoPeriodoEmCulturasEmFormacao()
        {
            // The items are listed as year 3 and then year 1, yet the expected ids give Id 1 to
            // year 1; only year 1 has costs to activate.
            servico.AtivaCustos(new ComandoDeAtivacaoDeCustosDTO { Itens = new List<ComandoDeAtivacaoDeCustosDTO.ItemDTO> { Item(3), Item(1) } }, 12);

            Assert.Equal(new[] { (1, 1), (2, 3) }, repositorio.AtivacoesDeCustos.Select(a => (a.Id, a.IdAnoAgricola)));
            var lancamento = repositorio.LancamentosContabeis.First();
            // 350 is 300 + 50: the −50 cost counts by its size, and the entry is dated at the
            // period's end.
            Assert.Equal((1, 1, 350m, new DateTime(2026, 5, 31)), (lancamento.Id, lancamento.IdOrigem, lancamento.Valor, lancamento.DataReferencia));
            Assert.Equal("ATIVAÇÃO DOS CUSTOS DE MAÇÃ - 2025/2026", lancamento.Historico);
            // The positive 300 is credited to its own account and debited to 900; the −50 goes the
            // other way, as a debit on 102 and a credit on 900.
            Assert.Equal(new (int, int?, decimal?, decimal?)[] { (101, null, null, 300m), (102, null, 50m, null), (900, null, 300m, null), (900, null, null, 50m) }, Partidas(lancamento));
            // Without the zeroing flag, no stock movement is expected.
            Assert.Empty(repositorio.MovimentosDeEstoque);
        }

        [Fact]
        public void ZeraCulturasEmFormacaoPorVendasEEstoque()
        {
            servico.AtivaCustos(new ComandoDeAtivacaoDeCustosDTO { IsZerarContasDeCulturasEmFormacao = true, Itens = new List<ComandoDeAtivacaoDeCustosDTO.ItemDTO> { Item(1) } }, 12);

            // Skip(1) drops the activation entry and leaves the two zeroing adjustments.
            var ajustes = repositorio.LancamentosContabeis.Skip(1).ToList();
            // These amounts match a 1000 balance on account 900 (750 from the movement plus 300 −
            // 50 just activated), split over a production of 100: sales of 30 + 10 give 400 and
            // stock of 45 + 15 gives 600.
            Assert.Equal(new[] { (2, 1, 400m), (3, 1, 600m) }, ajustes.Select(l => (l.Id, l.IdOrigem, l.Valor)));
            Assert.All(ajustes, l => Assert.Equal(new DateTime(2026, 6, 30), l.DataReferencia));
            // The CMV part of 400 splits 30:10 into debits of 300 and 100, each tagged with its
            // business unit.
            Assert.Equal(new (int, int?, decimal?, decimal?)[] { (900, null, null, 400m), (800, 5, 300m, null), (800, 6, 100m, null) }, Partidas(ajustes[0]));
            // The stock part of 600 splits 45:15 into 450 on account 501 and 150 on account 502.
            Assert.Equal(new (int, int?, decimal?, decimal?)[] { (900, null, null, 600m), (501, null, 450m, null), (502, null, 150m, null) }, Partidas(ajustes[1]));
            // Each stock debit also becomes an ENTRADA movement for its item, with origin 1 and
            // the user 12 passed to AtivaCustos.
            Assert.Equal(new[] { (1, 7, "ENTRADA", 450m, 1, 12), (2, 8, "ENTRADA", 150m, 1, 12) },
                repositorio.MovimentosDeEstoque.Select(m => (m.Id, m.IdItem, m.Natureza, m.Valor, m.IdOrigem, m.IdUsuario)));
        }

        [Fact]
        public void AjusteDeCmvRateadoFechaComAContrapartida()
        {
            // Calls the business object directly with a given amount and date, without going
            // through the readers.
            var ativacao = new AtivacaoDeCustosBO { Repositorio = repositorio, IdAnoAgricola = 1, IdCultura = 2 };
            var vendas = new[] { 5, 6, 7 }.Select(id => new SumarioDeVendasPorAnoDeBalancoDTO { IdUnidadeDeNegocio = id, Quantidade = 1 });

            // 100 over three equal sales gives 33.33 each, and the last unit takes 33.34 so that
            // the debits add back to the 100 credit.
            Assert.Equal(new (int, int?, decimal?, decimal?)[] { (900, null, null, 100m), (800, 5, 33.33m, null), (800, 6, 33.33m, null), (800, 7, 33.34m, null) },
                Partidas(ativacao.ContabilizaAjusteDeCmv(100m, vendas.ToList(), new DateTime(2026, 6, 30))));
        }

        [Fact]
        public void RecusaAnoCulturaOuContasQueFaltam()
        {
            var comando = new ComandoDeAtivacaoDeCustosDTO { IsZerarContasDeCulturasEmFormacao = true };
            // Reuses one command, swaps in a single item and returns the message of the exception
            // thrown.
            Func<ComandoDeAtivacaoDeCustosDTO.ItemDTO, string> erro = item =>
            {
                comando.Itens = new List<ComandoDeAtivacaoDeCustosDTO.ItemDTO> { item };
                return Assert.Throws<Exception>(() => servico.AtivaCustos(comando, 12)).Message;
            };

            Assert.Equal("Ano agrícola não encontrado!", erro(Item(9)));
            Assert.Equal("Cultura não encontrada!", erro(Item(1, 9)));
            cultura.IdContaCmv = null;
            Assert.Equal("Conta contábil de CMV não atribuída para MAÇÃ!", erro(Item(1)));
            // With only the CMV account missing, the error names the culture; once the culturas em
            // formação account is also missing, the generic message is expected instead.
            cultura.IdContaCulturasEmFormacao = null;
            Assert.Equal("Cultura não parametrizada!", erro(Item(1)));
        }
    }
}
