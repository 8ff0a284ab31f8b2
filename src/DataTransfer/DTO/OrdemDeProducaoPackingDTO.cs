/*
 * Carries a packing production order between layers: the packing house, origin field, client,
 * product and up to three technical sheets, all optional, plus a launch date and a row stamp. Each
 * linked outgoing invoice is a nested entry holding only its id. The tests show Atualiza reducing
 * these entries to a list of ids.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class OrdemDeProducaoPackingDTO
    {
        public int Id { get; set; }
        public int? IdPackingHouse { get; set; }
        public int? IdLavouraDeOrigem { get; set; }
        public int? IdCliente { get; set; }
        public int? IdProduto { get; set; }
        public int? IdFichaTecnica1 { get; set; }
        public int? IdFichaTecnica2 { get; set; }
        public int? IdFichaTecnica3 { get; set; }
        public DateTime DataDeLancamento { get; set; }
        public byte[] TimeStamp { get; set; }
        public List<NotaFiscalDeSaidaDTO> NotasFiscaisDeSaida { get; set; }

        public class NotaFiscalDeSaidaDTO
        {
            public int IdNotaFiscalDeSaida { get; set; }
        }
    }
}
