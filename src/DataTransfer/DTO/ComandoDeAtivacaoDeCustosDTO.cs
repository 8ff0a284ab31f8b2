/*
 * Carries a cost activation request: a flag that asks for the culturas em formação accounts to be
 * zeroed, and one item per company, agricultural year, culture and period.
 */
using Infra.TypeExtension;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class ComandoDeAtivacaoDeCustosDTO
    {
        public bool IsZerarContasDeCulturasEmFormacao { get; set; }
        public List<ItemDTO> Itens { get; set; }

        public class ItemDTO
        {
            public int IdEmpresa { get; set; }
            public int IdAnoAgricola { get; set; }
            public int IdCultura { get; set; }
            public Periodo Periodo { get; set; }
        }
    }
}
