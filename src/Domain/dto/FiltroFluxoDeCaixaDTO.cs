/*
 * Holds a cash flow filter's settings as plain settable properties, exposed through the
 * IFiltroDoFluxoDeCaixaProjetadoDTO interface.
 */
using DataTransfer.Interfaces;
using Domain.selectable;

namespace Domain.dto
{
    public class FiltroFluxoDeCaixaDTO: IFiltroDoFluxoDeCaixaProjetadoDTO
    {
        public string Intervalo { get; set; }
        public SelectableList Empresas { get; set; }
        public SelectableList UnidadesDeNegocio { get; set; }
        public SelectableList Contas { get; set; }
        public bool QualquerUnidadeDeNegocio { get; set; }

        public string NomeDoFiltroPreferido { get; set; }

        public FiltroFluxoDeCaixaDTO()
        {
            // Only this property gets a starting value; Intervalo and the three lists stay null
            // until assigned, and QualquerUnidadeDeNegocio starts false.
            NomeDoFiltroPreferido = string.Empty;
        }

    }
}
