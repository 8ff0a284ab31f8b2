/*
 * Describes a packing list of ItemDTO entries. Each entry pairs a Quantidade with an
 * ItemDeEstoqueDTO, which carries only an Id and a UnidadeDeMedidaDTO that in turn holds just an
 * Id.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class FichaTecnicaPackingDTO
    {
        public string Descricao { get; set; }
        /// <summary>
        /// Not initialised, so it stays null until it is assigned.
        /// </summary>
        public List<ItemDTO> Itens { get; set; }

        public class ItemDTO
        {
            public decimal Quantidade { get; set; }
            public ItemDeEstoqueDTO ItemDeEstoque { get; set; }
        }

        public class ItemDeEstoqueDTO
        {
            public int Id { get; set; }
            public UnidadeDeMedidaDTO UnidadeDeMedida { get; set; }
        }

        public class UnidadeDeMedidaDTO
        {
            public int Id { get; set; }
        }
    }
}
