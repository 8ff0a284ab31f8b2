/*
 * Tests the packing production order. One test copies the order's DTO. The other writes off
 * packaging stock for a pallet using a technical sheet and prices each output from the item's
 * current stock balance. That test then records the accounting entry for the outputs, taking the
 * current user from the repository's session.
 */
using DataTransfer.DTO;
using Domain.Estoques;
using Domain.Packing;
using Domain.Pessoas;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Domain.Tests
{
    public class OrdemDeProducaoPackingBOTests
    {
        [Fact]
        public void AtualizaCopiaODTO()
        {
            var ordem = new OrdemDeProducaoPackingBO();

            ordem.Atualiza(new OrdemDeProducaoPackingDTO
            {
                Id = 4,
                IdPackingHouse = 1,
                IdCliente = 2,
                IdProduto = 3,
                IdFichaTecnica2 = 6,
                DataDeLancamento = new DateTime(2026, 5, 2),
                NotasFiscaisDeSaida = new List<OrdemDeProducaoPackingDTO.NotaFiscalDeSaidaDTO>
                {
                    new OrdemDeProducaoPackingDTO.NotaFiscalDeSaidaDTO { IdNotaFiscalDeSaida = 31 },
                    new OrdemDeProducaoPackingDTO.NotaFiscalDeSaidaDTO { IdNotaFiscalDeSaida = 32 },
                },
            });

            // IdFichaTecnica1 is not set in the DTO and stays null.
            Assert.Equal((4, 1, 2, 3, null, 6), (ordem.Id, ordem.IdPackingHouse, ordem.IdCliente, ordem.IdProduto, ordem.IdFichaTecnica1, ordem.IdFichaTecnica2));
            Assert.Equal(new DateTime(2026, 5, 2), ordem.DataDeLancamento);
            // The invoice entries are reduced to their ids, in list order.
            Assert.Equal(new[] { 31, 32 }, ordem.IdsNotasFiscaisDeSaida);
        }

        [Fact]
        public void BaixaEmbalagensPeloSaldoAtualDeCadaItem()
        {
            var repositorio = new Repositorio();
            repositorio.Usuarios.Add(new UsuarioBO { Id = 12 });
            // The session user, 12, is expected on every movement.
            repositorio.Usuarios.IdUsuarioDaSessao = 12;
            // Item 71's stored value, 56, differs from quantity times average (20 × 2.5 = 50), so
            // the expected output shows which of the two is used.
            repositorio.SaldosDeEstoque.Add(new SaldoDeEstoqueBO { IdLocal = 3, IdItem = 71, Quantidade = 20, Valor = 56, CustoMedio = 2.5m });
            repositorio.SaldosDeEstoque.Add(new SaldoDeEstoqueBO { IdLocal = 3, IdItem = 72, Quantidade = 100, Valor = 150, CustoMedio = 1.5m });
            var ordem = new OrdemDeProducaoPackingBO { Id = 40, Repositorio = repositorio };
            var ficha = new FichaTecnicaPackingDTO
            {
                Descricao = "CAIXA 10KG",
                Itens = new[] { 71, 72, 73 }.Select(id => new FichaTecnicaPackingDTO.ItemDTO
                {
                    Quantidade = 0.5m,
                    ItemDeEstoque = new FichaTecnicaPackingDTO.ItemDeEstoqueDTO { Id = id, UnidadeDeMedida = new FichaTecnicaPackingDTO.UnidadeDeMedidaDTO { Id = 1 } },
                }).ToList(),
            };

            // 40 boxes at 0.5 per box gives 20 units of each item on the sheet.
            var movimentos = ordem.BaixaEstoqueDeEmbalagens(new PalletDaProducaoPackingDTO { Caixas = 40 }, ficha, new PackingHouseDTO { Nome = "PACKING 1", IdLocalDeArmazenagem = 3 });
            var lancamento = ordem.ContabilizaSaidasDeEmbalagens();

            // For 71, the 20 units use up the whole balance, so the value is the stored 56 and the
            // average becomes 56 / 20 = 2.8. For 72, 20 of 100 at the stored 1.5 gives 30. Item 73
            // has no balance and goes out at 0.
            Assert.Equal(new[] { (71, 20m, 56m, 2.8m), (72, 20m, 30m, 1.5m), (73, 20m, 0m, 0m) },
                movimentos.Select(m => (m.IdItem, m.Quantidade, m.Valor, m.CustoMedio)));
            // The origin is the order's Id, 40, and the place is the packing house's storage
            // place, 3.
            Assert.All(movimentos, m => Assert.Equal(("SAIDA", 12, 40, 3), (m.Natureza, m.IdUsuario, m.IdOrigem, m.IdLocal)));
            Assert.Equal("EMBALAMENTO DE 40 CAIXAS DE CAIXA 10KG EM PACKING 1", movimentos[0].Historico);
            // The entry points back to the order and shares the order's repository.
            Assert.Equal((40, "Baixa de Estoque NF Saída", repositorio), (lancamento.IdOrigem, lancamento.Origem, lancamento.Repositorio));
        }
    }
}
