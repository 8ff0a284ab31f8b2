/*
 * Groups the in-memory tables behind get-only properties. Callers add rows directly to them, and
 * SubmitChanges numbers the new rows of three of them.
 */
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;

namespace Domain
{
    // Camada de dados em memória: cada tabela é uma lista que o chamador preenche.
    public class Repositorio
    {
        #region TABELAS
        public AnosAgricolas AnosAgricolas { get; } = new AnosAgricolas();
        public Tabela<CulturaBO> Culturas { get; } = new Tabela<CulturaBO>();
        public AtivacoesDeCustos AtivacoesDeCustos { get; } = new AtivacoesDeCustos();
        public Tabela<LancamentoContabilBO> LancamentosContabeis { get; } = new Tabela<LancamentoContabilBO>();
        public MovimentosDeEstoque MovimentosDeEstoque { get; } = new MovimentosDeEstoque();
        public ParametrosDeSistema ParametrosDeSistema { get; } = new ParametrosDeSistema();
        /// <summary>
        /// A plain list rather than a Tabela, so it has no Consulta or AtribuiIds.
        /// </summary>
        public SaldosDeEstoque SaldosDeEstoque { get; } = new SaldosDeEstoque();
        public Usuarios Usuarios { get; } = new Usuarios();
        #endregion

        #region MÉTODOS
        /// <summary>
        /// Only these three tables are numbered; rows added with Id 0 to any other table keep 0.
        /// Ativações are numbered first, so if a lançamento or movimento has OrigemChanged
        /// subscribed to an ativação, it receives the new Id during this call.
        /// </summary>
        public void SubmitChanges()
        {
            AtivacoesDeCustos.AtribuiIds();
            LancamentosContabeis.AtribuiIds();
            MovimentosDeEstoque.AtribuiIds();
        }
        #endregion
    }
}
