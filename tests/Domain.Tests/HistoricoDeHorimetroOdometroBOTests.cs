/*
 * Checks a new odometer or hourmeter reading against the readings dated before and after it. The
 * history has 100 on 10 January and a chosen later value on 20 January.
 */
using Domain.Imobilizado;
using System;
using System.Collections.Generic;
using Xunit;

namespace Domain.Tests
{
    public class HistoricoDeHorimetroOdometroBOTests
    {
        static HistoricoDeHorimetroOdometroBO Historico(decimal leituraPosterior)
        {
            return new HistoricoDeHorimetroOdometroBO
            {
                Item = new HistoricoDeHorimetroOdometroBO.ItemDeImobilizado { Id = 1, CodigoDeFrota = "TR-07", Descricao = "TRATOR" },
                Leituras = new List<HistoricoDeHorimetroOdometroBO.Leitura>
                {
                    new HistoricoDeHorimetroOdometroBO.Leitura { DataDeReferencia = new DateTime(2026, 1, 10), Valor = 100 },
                    new HistoricoDeHorimetroOdometroBO.Leitura { DataDeReferencia = new DateTime(2026, 1, 20), Valor = leituraPosterior },
                },
            };
        }

        [Fact]
        public void AceitaLeituraEntreAnteriorEPosterior()
        {
            // 150 on 15 January lies between the earlier 100 and the later 200.
            Historico(200).Valida(new DateTime(2026, 1, 15), 150);
            // When the later reading is 0, a reading of 500 is accepted, so a zero later reading
            // sets no upper limit.
            Historico(0).Valida(new DateTime(2026, 1, 15), 500);
        }

        [Theory]
        [InlineData(99)]
        [InlineData(201)]
        public void RecusaLeituraForaDaSequencia(decimal valor)
        {
            // 99 is below the earlier 100 and 201 is above the later 200; the message names the
            // item by fleet code and description.
            var erro = Assert.Throws<Exception>(() => Historico(200).Valida(new DateTime(2026, 1, 15), valor));

            Assert.Equal("Leitura de horímetro/odômetro de TR-07 - TRATOR inconsistente!", erro.Message);
        }
    }
}
