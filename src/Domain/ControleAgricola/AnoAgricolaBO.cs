/*
 * An ano agrícola record whose only own field is the display text AnoFormatado.
 */
namespace Domain.ControleAgricola
{
    public class AnoAgricolaBO : BasicBO
    {
        public string AnoFormatado { get; set; }
    }
}
