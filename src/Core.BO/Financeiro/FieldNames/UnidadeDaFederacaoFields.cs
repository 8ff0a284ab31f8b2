/*
 * Field-name string constants whose values equal their member names.
 */
namespace Domain.Financeiro.FieldNames
{
    public static class UnidadeDaFederacaoFields
    {
        public const string Sigla = "Sigla";
        public const string Nome = "Nome";
    }
}
