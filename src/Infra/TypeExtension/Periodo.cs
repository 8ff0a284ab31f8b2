/*
 * A date range; CustoAAtivarReaderEmMemoria treats both bounds as inclusive, time of day included.
 */
using System;

namespace Infra.TypeExtension
{
    public class Periodo
    {
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
    }
}
