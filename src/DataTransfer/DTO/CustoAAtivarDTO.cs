/*
 * Holds one cost row for an empresa, ano agrícola, cultura and conta contábil, with its Data and
 * Valor. The in-memory reader selects rows whose Data lies inside a Periodo, with both bounds
 * inclusive.
 */
using System;

namespace DataTransfer.DTO
{
    public class CustoAAtivarDTO
    {
        public int IdEmpresa { get; set; }
        public int IdAnoAgricola { get; set; }
        public int IdCultura { get; set; }
        public DateTime Data { get; set; }
        public int IdContaContabil { get; set; }
        public decimal Valor { get; set; }
    }
}
