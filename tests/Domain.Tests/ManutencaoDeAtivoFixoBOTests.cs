/*
 * Tests how a fixed-asset maintenance copies its DTO, and how its item list stays tied to the
 * maintenance's Id and Repositorio as items are added, removed and the owner changes.
 */
using DataTransfer.DTO;
using Domain.Imobilizado;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Domain.Tests
{
    public class ManutencaoDeAtivoFixoBOTests
    {
        [Fact]
        public void AtualizaCopiaODTOESubstituiOsItens()
        {
            var manutencao = new ManutencaoDeAtivoFixoBO { Id = 5 };
            // This item is added before Atualiza; the single item expected afterwards shows that
            // the DTO's list replaces it rather than being added to it.
            manutencao.AdicionaItem(new ManutencaoDeAtivoFixoBO.Item { Descricao = "FILTRO" });

            manutencao.Atualiza(new ManutencaoDeAtivoFixoDTO
            {
                DataReferencia = new DateTime(2026, 3, 1),
                HorimetroOdometro = 1200,
                IdAnoAgricola = 3,
                Fornecedor = new ManutencaoDeAtivoFixoDTO.FornecedorDTO { Id = 8 },
                ItemDeImobilizado = new ManutencaoDeAtivoFixoDTO.ItemDeImobilizadoDTO { Id = 9 },
                Notas = "REVISÃO",
                Tipo = "PREVENTIVA",
                Itens = new List<ManutencaoDeAtivoFixoDTO.ItemDTO>
                {
                    new ManutencaoDeAtivoFixoDTO.ItemDTO { Id = 2, IdManutencao = 99, Descricao = "ÓLEO", Quantidade = 4, Unidade = "L", Valor = 80 },
                },
            });

            // Fornecedor and the item de imobilizado arrive as nested DTOs and are kept only as
            // their Ids.
            Assert.Equal((8, 9, 1200, 3, "PREVENTIVA"), (manutencao.IdFornecedor, manutencao.IdItemDeImobilizado, manutencao.HorimetroOdometro.Value, manutencao.IdAnoAgricola, manutencao.Tipo));
            var item = Assert.Single(manutencao.Itens);
            // IdManutencao is 5, the maintenance's own Id, and not the 99 carried in the DTO item.
            Assert.Equal(("ÓLEO", 4m, "L", 80m, 5), (item.Descricao, item.Quantidade, item.Unidade, item.Valor, item.IdManutencao));
        }

        [Fact]
        public void ItensSeguemIdERepositorioDaManutencao()
        {
            var manutencao = new ManutencaoDeAtivoFixoBO();
            var item = new ManutencaoDeAtivoFixoBO.Item();
            var removido = new ManutencaoDeAtivoFixoBO.Item();
            manutencao.AdicionaItens(new[] { item, removido });
            // The removal happens before Id and Repositorio are set, so those later assignments
            // should reach only the items still held.
            manutencao.RemoveItens(new[] { removido });

            var repositorio = new Repositorio();
            manutencao.Id = 7;
            manutencao.Repositorio = repositorio;

            // Setting Id and Repositorio after adding still updates the item already held.
            Assert.Equal((7, repositorio), (item.IdManutencao, item.Repositorio));
            // The removed item keeps its defaults, 0 and null.
            Assert.Equal((0, null), (removido.IdManutencao, removido.Repositorio));
            Assert.Equal(new[] { item }, manutencao.Itens.ToArray());
        }
    }
}
