/*
 * An accounting entry: header data (date, history text, ano agrícola, empresa, origin, amount)
 * plus a list of Partida lines. Each line names an account, an optional unidade de negócios and a
 * nullable debit or credit. OrigemChanged lets the entry follow another BasicBO's Id, so IdOrigem
 * picks up that object's number when it is assigned later.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Domain.ContabilidadeGerencial
{
    public class LancamentoContabilBO : BasicBO
    {
        #region PROPRIEDADES
        public DateTime DataReferencia { get; set; }
        public string Historico { get; set; }
        public int IdAnoAgricola { get; set; }
        public int IdEmpresa { get; set; }
        public string Origem { get; set; }
        public int IdOrigem { get; set; }
        public bool IsTransferenciaDeSaldo { get; set; }
        public decimal Valor { get; set; }

        private List<Partida> _partidas = new List<Partida>();
        /// <summary>
        /// Only the reference is read-only; the list itself can still be changed, and
        /// AdicionaPartida appends to it.
        /// </summary>
        public List<Partida> Partidas { get { return _partidas; } }
        #endregion

        #region MÉTODOS
        public void AdicionaPartida(Partida partida)
        {
            Partidas.Add(partida);
        }

        /// <summary>
        /// Subscribe this to the origin object's PropertyChanged. Once that object's Id is set, for
        /// example by Tabela.AtribuiIds, the new Id is copied into IdOrigem. Sender must be a
        /// BasicBO, or the cast yields null and reading Id throws.
        /// </summary>
        public void OrigemChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Matches the name that BasicBO passes via nameof(Id).
            if (e.PropertyName == "Id")
                IdOrigem = (sender as BasicBO).Id;
        }
        #endregion

        #region SUB-CLASSES
        public class Partida
        {
            public int IdContaContabil { get; set; }
            public int? IdUnidadeDeNegocios { get; set; }
            /// <summary>
            /// Nullable, so a line can carry only a debit or only a credit.
            /// </summary>
            public decimal? ValorDebito { get; set; }
            public decimal? ValorCredito { get; set; }
        }
        #endregion
    }
}
