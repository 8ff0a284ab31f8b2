/*
 * One Quantidade row keyed by empresa, ano agrícola, cultura and ano de balanço; the in-memory
 * reader filters only by the first three.
 */
namespace DataTransfer.DTO
{
    public class SumarioDeProducaoPorAnoDeBalancoDTO
    {
        public int IdEmpresa { get; set; }
        public int IdAnoAgricola { get; set; }
        public int IdCultura { get; set; }
        public int AnoDeBalanco { get; set; }
        public decimal Quantidade { get; set; }
    }
}
