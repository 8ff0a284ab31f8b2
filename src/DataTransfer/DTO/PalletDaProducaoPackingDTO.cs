/*
 * Holds a single integer count, Caixas.
 */
namespace DataTransfer.DTO
{
    public class PalletDaProducaoPackingDTO
    {
        public int Caixas { get; set; }
    }
}
