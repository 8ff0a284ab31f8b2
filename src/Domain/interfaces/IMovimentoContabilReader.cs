/*
 * Contract for listing the debit and credit rows of one conta, empresa and ano agrícola.
 */
using DataTransfer.DTO;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface IMovimentoContabilReader
    {
        IEnumerable<MovimentoContabilDTO> ListaMovimentosPorAnoDeBalanco(int idContaContabil, int idEmpresa, int idAnoAgricola);
    }
}
