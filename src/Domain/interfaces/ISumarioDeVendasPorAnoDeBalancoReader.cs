/*
 * Contract for listing the sales summary rows of one empresa, ano agrícola and cultura.
 */
using DataTransfer.DTO;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface ISumarioDeVendasPorAnoDeBalancoReader
    {
        List<SumarioDeVendasPorAnoDeBalancoDTO> ListaSumarios(int idEmpresa, int idAnoAgricola, int idCultura);
    }
}
