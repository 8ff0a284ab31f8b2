/*
 * Carries one maintenance record: date, optional meter reading, ano agrícola, notes, type and line
 * items. The supplier and the item de imobilizado are referenced only by Id through the nested
 * one-field types. Each ItemDTO line repeats its parent's id in IdManutencao and carries a
 * free-text unit, a quantity and a value.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class ManutencaoDeAtivoFixoDTO
    {
        /// <summary>
        /// Passed through as a byte array; nothing here reads or compares it.
        /// </summary>
        public byte[] TimeStamp { get; set; }
        public DateTime DataReferencia { get; set; }
        /// <summary>
        /// Nullable, so the reading may be absent.
        /// </summary>
        public int? HorimetroOdometro { get; set; }
        public int IdAnoAgricola { get; set; }
        public FornecedorDTO Fornecedor { get; set; }
        public ItemDeImobilizadoDTO ItemDeImobilizado { get; set; }
        public string Notas { get; set; }
        public string Tipo { get; set; }
        /// <summary>
        /// Not initialised, so it stays null until it is assigned.
        /// </summary>
        public List<ItemDTO> Itens { get; set; }

        public class FornecedorDTO
        {
            public int Id { get; set; }
        }

        public class ItemDeImobilizadoDTO
        {
            public int Id { get; set; }
        }

        public class ItemDTO
        {
            public int Id { get; set; }
            public int IdManutencao { get; set; }
            public string Descricao { get; set; }
            public decimal Quantidade { get; set; }
            public string Unidade { get; set; }
            public decimal Valor { get; set; }
        }
    }
}
