/*
 * Holds a culture's name and its two optional account ids, which cost activation needs.
 */
namespace Domain.ControleAgricola
{
    public class CulturaBO : BasicBO
    {
        public string Nome { get; set; }
        public int? IdContaCulturasEmFormacao { get; set; }
        public int? IdContaCmv { get; set; }
    }
}
