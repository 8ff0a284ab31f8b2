/*
 * A stock movement: item, local, measurement and volume units, user, nature, document number,
 * quantities, average cost and value, plus an origin reference. OrigemChanged works as in
 * LancamentoContabilBO: once subscribed to the origin object's PropertyChanged, it copies that
 * object's Id into IdOrigem when the Id is assigned.
 */
using System;
using System.ComponentModel;

namespace Domain.Estoques
{
    public class MovimentoDeEstoqueBO : BasicBO
    {
        #region PROPRIEDADES
        public DateTime DataEHora { get; set; }
        public DateTime DataReferencia { get; set; }
        public string Historico { get; set; }
        public int IdItem { get; set; }
        public int IdLocal { get; set; }
        public int IdUnidadeDeMedida { get; set; }
        public int IdUnidadeDeVolume { get; set; }
        public int IdUsuario { get; set; }
        public string Natureza { get; set; }
        public string NumeroDocumento { get; set; }
        public string Origem { get; set; }
        public int IdOrigem { get; set; }
        public decimal Multiplo { get; set; }
        public decimal NumeroDeVolumes { get; set; }
        public decimal Quantidade { get; set; }
        public decimal CustoMedio { get; set; }
        public decimal Valor { get; set; }
        #endregion

        #region MÉTODOS
        /// <summary>
        /// Sender must be a BasicBO; otherwise the as-cast gives null and reading Id throws.
        /// </summary>
        public void OrigemChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Id")
                IdOrigem = (sender as BasicBO).Id;
        }
        #endregion
    }
}
