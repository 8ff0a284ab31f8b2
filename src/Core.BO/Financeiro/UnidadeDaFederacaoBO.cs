/*
 * A business object with two text values whose setters ignore unchanged values and otherwise store
 * the new value and report that field to the base class's modified-property tracking.
 */
using Chaos;
using Domain.Financeiro.FieldNames;

namespace Domain.Financeiro
{
    public class UnidadeDaFederacaoBO : BasicBO
    {
        #region Campos

		private string sigla;
		private string nome;

		#endregion

		#region Propriedades
		public string Sigla
		{
		    get
		    {
				return sigla;
		    }
			set
			{
				// object.Equals treats two nulls as equal, so assigning null over null records no
				// change.
				if (object.Equals(this.sigla, value))
					return;
						
				this.sigla = value;
				this.AddModifiedProperty(UnidadeDaFederacaoFields.Sigla);
			}
		}

		public string Nome
		{
		    get
		    {
				return nome;
		    }
			set
			{
				if (object.Equals(this.nome, value))
					return;
						
				this.nome = value;
				this.AddModifiedProperty(UnidadeDaFederacaoFields.Nome);
			}
		}
		#endregion
    }
}
