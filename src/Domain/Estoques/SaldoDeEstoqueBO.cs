/*
 * Stock balance per local, item and optional lote, holding quantity, value and average cost.
 */
namespace Domain.Estoques
{
    public class SaldoDeEstoqueBO : BasicBO
    {
        public int IdLocal { get; set; }
        public int IdItem { get; set; }
        /// <summary>
        /// SaldosDeEstoque compares this by equality, so a null lote matches only a balance whose
        /// lote is also null.
        /// </summary>
        public int? IdLote { get; set; }
        public decimal Quantidade { get; set; }
        public decimal Valor { get; set; }
        public decimal CustoMedio { get; set; }
    }
}
