/*
 * Debit and credit totals for one conta contábil, empresa, ano agrícola and ano de balanço.
 */
namespace DataTransfer.DTO
{
    public class MovimentoContabilDTO
    {
        public int IdContaContabil { get; set; }
        public int IdEmpresa { get; set; }
        public int IdAnoAgricola { get; set; }
        public int AnoDeBalanco { get; set; }
        public decimal ValorDebito { get; set; }
        public decimal ValorCredito { get; set; }
    }
}
