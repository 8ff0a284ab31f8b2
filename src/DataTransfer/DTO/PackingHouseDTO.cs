/*
 * A name plus an optional, nullable IdLocalDeArmazenagem.
 */
namespace DataTransfer.DTO
{
    public class PackingHouseDTO
    {
        public string Nome { get; set; }
        public int? IdLocalDeArmazenagem { get; set; }
    }
}
