/*
 * Holds a stock balance for one company, culture, balance year, account, item, place and unit; the
 * tests split zeroing adjustments over these balances.
 */
namespace DataTransfer.DTO
{
    public class SaldoEmEstoquePorAnoDeBalancoDTO
    {
        public int IdEmpresa { get; set; }
        public int IdCultura { get; set; }
        public int AnoDeBalanco { get; set; }
        public int IdContaContabil { get; set; }
        public int IdItem { get; set; }
        public int IdLocal { get; set; }
        public int IdUnidadeDeMedida { get; set; }
        public decimal Saldo { get; set; }
    }
}
