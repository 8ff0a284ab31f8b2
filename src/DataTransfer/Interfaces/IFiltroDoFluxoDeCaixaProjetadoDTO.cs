/*
 * Marker interface with no members, so an implementer must provide nothing.
 */
namespace DataTransfer.Interfaces
{
    public interface IFiltroDoFluxoDeCaixaProjetadoDTO
    {
    }
}
