/*
 * Fills in-memory tables and readers for one empresa, ano agrícola and cultura, runs
 * AtivacaoDeCustosService.AtivaCustos for May 2026, then prints every accounting entry and stock
 * movement found in the repository. The service gets the same Repositorio instance that the
 * printing loops read afterwards, so anything it saves there shows up in the output.
 */
using DataTransfer.DTO;
using Domain;
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;
using Domain.readers;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;

// Ativa os custos de maio/2026 da cultura 2 e zera a conta de culturas em formação
// entre o CMV das vendas e o estoque do ano de balanço 2026.
var repositorio = new Repositorio();
// Ids are set explicitly because Tabela.AtribuiIds only numbers rows whose Id is 0, so these rows
// keep ids 1 and 2.
repositorio.AnosAgricolas.Add(new AnoAgricolaBO { Id = 1, AnoFormatado = "2025/2026" });
// The movimento contábil row below is posted to account 900, the same id given here as
// IdContaCulturasEmFormacao.
repositorio.Culturas.Add(new CulturaBO { Id = 2, Nome = "MAÇÃ", IdContaCulturasEmFormacao = 900, IdContaCmv = 800 });
// Stored as text, and ParametrosDeSistema.ValorDeParametroAsInt reads it with int.Parse, so the
// value must be an integer string.
repositorio.ParametrosDeSistema.Add("MES_INICIAL_DO_ANO_AGRICOLA", "7");

// Both May cost rows (1200 + 800 = 2000) fall inside 1–31 May. The row dated 31 May qualifies only
// because its time is midnight, which equals DataFinal under the reader's inclusive <= test. The
// two sales rows total 2000 + 1000 = 3000 against 5000 produced.
var servico = new AtivacaoDeCustosService
{
    Repositorio = repositorio,
    CustoAAtivarReader = new CustoAAtivarReaderEmMemoria
    {
        new CustoAAtivarDTO { IdEmpresa = 1, IdAnoAgricola = 1, IdCultura = 2, Data = new DateTime(2026, 5, 15), IdContaContabil = 101, Valor = 1200 },
        new CustoAAtivarDTO { IdEmpresa = 1, IdAnoAgricola = 1, IdCultura = 2, Data = new DateTime(2026, 5, 31), IdContaContabil = 102, Valor = 800 },
    },
    MovimentoContabilReader = new MovimentoContabilReaderEmMemoria
    {
        new MovimentoContabilDTO { IdContaContabil = 900, IdEmpresa = 1, IdAnoAgricola = 1, AnoDeBalanco = 2026, ValorDebito = 3000, ValorCredito = 500 },
    },
    SumarioDeProducaoReader = new SumarioDeProducaoPorAnoDeBalancoReaderEmMemoria
    {
        new SumarioDeProducaoPorAnoDeBalancoDTO { IdEmpresa = 1, IdAnoAgricola = 1, IdCultura = 2, AnoDeBalanco = 2026, Quantidade = 5000 },
    },
    SumarioDeVendasReader = new SumarioDeVendasPorAnoDeBalancoReaderEmMemoria
    {
        new SumarioDeVendasPorAnoDeBalancoDTO { IdEmpresa = 1, IdAnoAgricola = 1, IdCultura = 2, AnoDeBalanco = 2026, IdUnidadeDeNegocio = 10, Quantidade = 2000 },
        new SumarioDeVendasPorAnoDeBalancoDTO { IdEmpresa = 1, IdAnoAgricola = 1, IdCultura = 2, AnoDeBalanco = 2026, IdUnidadeDeNegocio = 20, Quantidade = 1000 },
    },
    SaldoEmEstoqueReader = new SaldoEmEstoquePorAnoDeBalancoReaderEmMemoria
    {
        new SaldoEmEstoquePorAnoDeBalancoDTO { IdEmpresa = 1, IdCultura = 2, AnoDeBalanco = 2026, IdContaContabil = 501, IdItem = 7, IdLocal = 1, IdUnidadeDeMedida = 1, Saldo = 2000 },
    },
};

servico.AtivaCustos(new ComandoDeAtivacaoDeCustosDTO
{
    IsZerarContasDeCulturasEmFormacao = true,
    Itens = new List<ComandoDeAtivacaoDeCustosDTO.ItemDTO>
    {
        new ComandoDeAtivacaoDeCustosDTO.ItemDTO
        {
            // Empresa 1, ano agrícola 1 and cultura 2 match every reader row above, so each
            // reader's filter would return those rows for this item.
            IdEmpresa = 1,
            IdAnoAgricola = 1,
            IdCultura = 2,
            Periodo = new Periodo { DataInicial = new DateTime(2026, 5, 1), DataFinal = new DateTime(2026, 5, 31) },
        },
    },
}, idUsuario: 1);

// An entry prints Id 0 if it was saved but not yet numbered by Repositorio.SubmitChanges.
foreach (LancamentoContabilBO lancamento in repositorio.LancamentosContabeis)
{
    Console.WriteLine($"Lançamento {lancamento.Id} de {lancamento.DataReferencia:dd/MM/yyyy}: {lancamento.Historico}, valor {lancamento.Valor:N2}, origem {lancamento.IdOrigem}");
    // A null IdUnidadeDeNegocios prints as "-", and a null debit or credit formats to an empty
    // string.
    foreach (var partida in lancamento.Partidas)
        Console.WriteLine($"  conta {partida.IdContaContabil} unidade {partida.IdUnidadeDeNegocios?.ToString() ?? "-"}: débito {partida.ValorDebito:N2} crédito {partida.ValorCredito:N2}");
}

// Movements print in insertion order, with Natureza shown as stored.
foreach (var movimento in repositorio.MovimentosDeEstoque)
    Console.WriteLine($"Movimento de estoque {movimento.Id}: {movimento.Natureza} do item {movimento.IdItem}, valor {movimento.Valor:N2}, origem {movimento.IdOrigem}");
