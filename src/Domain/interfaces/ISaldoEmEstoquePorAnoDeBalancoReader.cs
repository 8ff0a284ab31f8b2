/*
 * Contract for listing the stock balance rows of one empresa and cultura.
 */
using DataTransfer.DTO;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface ISaldoEmEstoquePorAnoDeBalancoReader
    {
        List<SaldoEmEstoquePorAnoDeBalancoDTO> ListaSaldos(int idEmpresa, int idCultura);
    }
}
