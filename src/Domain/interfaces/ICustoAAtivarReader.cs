/*
 * Contract for listing the cost rows of one empresa, ano agrícola and cultura within a Periodo.
 */
using DataTransfer.DTO;
using Infra.TypeExtension;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface ICustoAAtivarReader
    {
        List<CustoAAtivarDTO> ListaCustosAAtivar(int idEmpresa, int idAnoAgricola, int idCultura, Periodo periodo);
    }
}
