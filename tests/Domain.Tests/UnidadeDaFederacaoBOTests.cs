/*
 * Checks that each changed field is recorded once, in the order it was first changed.
 */
using Domain.Financeiro;
using Xunit;

namespace Domain.Tests
{
    public class UnidadeDaFederacaoBOTests
    {
        [Fact]
        public void RegistraCadaCampoModificadoUmaVez()
        {
            var uf = new UnidadeDaFederacaoBO { Sigla = "SP", Nome = "São Paulo" };
            // Setting Sigla to SP again and then to PR adds no second Sigla entry.
            uf.Sigla = "SP";
            uf.Sigla = "PR";

            Assert.Equal(new[] { "Sigla", "Nome" }, uf.ModifiedProperties);
        }
    }
}
