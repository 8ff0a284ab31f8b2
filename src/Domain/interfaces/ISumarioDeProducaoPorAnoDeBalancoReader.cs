/*
 * Contract for listing the production summary rows of one empresa, ano agrícola and cultura.
 */
using DataTransfer.DTO;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface ISumarioDeProducaoPorAnoDeBalancoReader
    {
        List<SumarioDeProducaoPorAnoDeBalancoDTO> ListaSumarios(int idEmpresa, int idAnoAgricola, int idCultura);
    }
}
