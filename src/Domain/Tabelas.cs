/*
 * Table types for the in-memory repository. Tabela<T> is a list of BasicBO rows with lookup by Id,
 * append-only saving and Id numbering. Its subclasses only add named wrappers around those calls.
 * SaldosDeEstoque and ParametrosDeSistema are plain collections with a single query each.
 */
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;
using Domain.Estoques;
using Domain.Pessoas;
using System.Collections.Generic;
using System.Linq;

namespace Domain
{
    public class Tabela<T> : List<T> where T : BasicBO
    {
        /// <summary>
        /// Returns the first row with that Id, or null if none matches.
        /// </summary>
        public T Consulta(int id)
        {
            return Find(bo => bo.Id == id);
        }

        /// <summary>
        /// Appends without any check, so the same object or a duplicate Id can be stored twice.
        /// </summary>
        public void Salva(T bo)
        {
            Add(bo);
        }

        public void AtribuiIds()
        {
            // Where is evaluated lazily and Max is recomputed for each row, so new rows get
            // increasing numbers. For ids {1, 0, 0}, the first zero becomes 2 and the next becomes
            // 3. An empty list never reaches Max. Each assignment raises PropertyChanged for Id.
            foreach (var bo in this.Where(bo => bo.Id == 0))
                bo.Id = this.Max(b => b.Id) + 1;
        }
    }

    public class AnosAgricolas : Tabela<AnoAgricolaBO>
    {
        public AnoAgricolaBO ConsultaAno(int id)
        {
            return Consulta(id);
        }
    }

    public class AtivacoesDeCustos : Tabela<AtivacaoDeCustosBO>
    {
        public void SalvaAtivacao(AtivacaoDeCustosBO ativacao)
        {
            Salva(ativacao);
        }
    }

    public class MovimentosDeEstoque : Tabela<MovimentoDeEstoqueBO>
    {
        public void SalvaMovimento(MovimentoDeEstoqueBO movimento)
        {
            Salva(movimento);
        }
    }

    public class SaldosDeEstoque : List<SaldoDeEstoqueBO>
    {
        public SaldoDeEstoqueBO ConsultaSaldoAtual(int idLocal, int idItem, int? idLote)
        {
            // Returns the first balance that matches all three keys, or null.
            return Find(s => s.IdLocal == idLocal && s.IdItem == idItem && s.IdLote == idLote);
        }
    }

    public class Usuarios : Tabela<UsuarioBO>
    {
        /// <summary>
        /// Defaults to 0, so the lookup finds an unnumbered row or null until it is set.
        /// </summary>
        public int IdUsuarioDaSessao { get; set; }

        public UsuarioBO ConsultaUsuarioDaSessao()
        {
            return Consulta(IdUsuarioDaSessao);
        }
    }

    public class ParametrosDeSistema : Dictionary<string, string>
    {
        public int ValorDeParametroAsInt(string nome)
        {
            // The indexer throws KeyNotFoundException for an unknown name, and int.Parse throws
            // FormatException for non-integer text.
            return int.Parse(this[nome]);
        }
    }
}
