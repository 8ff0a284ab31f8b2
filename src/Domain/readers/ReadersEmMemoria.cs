/*
 * Each reader both is a list and implements its reader interface, so it can be filled with a
 * collection initializer and then handed over wherever the interface is expected. Every query
 * filters with Where and copies the result with ToList, so rows added afterwards do not appear in
 * a list already returned, although the row objects themselves are shared.
 */
using DataTransfer.DTO;
using Domain.interfaces;
using Infra.TypeExtension;
using System.Collections.Generic;
using System.Linq;

namespace Domain.readers
{
    // Leitores em memória: cada um é uma lista de linhas que o chamador preenche.
    public class CustoAAtivarReaderEmMemoria : List<CustoAAtivarDTO>, ICustoAAtivarReader
    {
        public List<CustoAAtivarDTO> ListaCustosAAtivar(int idEmpresa, int idAnoAgricola, int idCultura, Periodo periodo)
        {
            // Both bounds are inclusive and compare the full DateTime. With DataFinal = 31 May at
            // 00:00, a row dated 31 May 00:00 is kept, while one at 31 May 10:00 is dropped.
            // Periodo is only touched after the first three tests pass, so a null periodo throws
            // only when some row matches them.
            return this.Where(c => c.IdEmpresa == idEmpresa && c.IdAnoAgricola == idAnoAgricola && c.IdCultura == idCultura
                && c.Data >= periodo.DataInicial && c.Data <= periodo.DataFinal).ToList();
        }
    }

    public class MovimentoContabilReaderEmMemoria : List<MovimentoContabilDTO>, IMovimentoContabilReader
    {
        public IEnumerable<MovimentoContabilDTO> ListaMovimentosPorAnoDeBalanco(int idContaContabil, int idEmpresa, int idAnoAgricola)
        {
            // AnoDeBalanco is not filtered, so rows for every ano de balanço of that conta come
            // back.
            return this.Where(m => m.IdContaContabil == idContaContabil && m.IdEmpresa == idEmpresa && m.IdAnoAgricola == idAnoAgricola).ToList();
        }
    }

    public class SumarioDeProducaoPorAnoDeBalancoReaderEmMemoria : List<SumarioDeProducaoPorAnoDeBalancoDTO>, ISumarioDeProducaoPorAnoDeBalancoReader
    {
        public List<SumarioDeProducaoPorAnoDeBalancoDTO> ListaSumarios(int idEmpresa, int idAnoAgricola, int idCultura)
        {
            // Returns rows of all anos de balanço for the given keys.
            return this.Where(s => s.IdEmpresa == idEmpresa && s.IdAnoAgricola == idAnoAgricola && s.IdCultura == idCultura).ToList();
        }
    }

    public class SumarioDeVendasPorAnoDeBalancoReaderEmMemoria : List<SumarioDeVendasPorAnoDeBalancoDTO>, ISumarioDeVendasPorAnoDeBalancoReader
    {
        public List<SumarioDeVendasPorAnoDeBalancoDTO> ListaSumarios(int idEmpresa, int idAnoAgricola, int idCultura)
        {
            // Rows for every IdUnidadeDeNegocio and ano de balanço are included.
            return this.Where(s => s.IdEmpresa == idEmpresa && s.IdAnoAgricola == idAnoAgricola && s.IdCultura == idCultura).ToList();
        }
    }

    public class SaldoEmEstoquePorAnoDeBalancoReaderEmMemoria : List<SaldoEmEstoquePorAnoDeBalancoDTO>, ISaldoEmEstoquePorAnoDeBalancoReader
    {
        public List<SaldoEmEstoquePorAnoDeBalancoDTO> ListaSaldos(int idEmpresa, int idCultura)
        {
            // Filters by empresa and cultura only, so balances from every ano agrícola are
            // returned.
            return this.Where(s => s.IdEmpresa == idEmpresa && s.IdCultura == idCultura).ToList();
        }
    }
}
