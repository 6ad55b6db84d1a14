/*
 * Loads an effect by content name and clones it, so each wrapper holds its own parameter values.
 * It then uses reflection to bind the subclass's containers. Each public field's value is treated
 * as a container, and its EffectParameter and EffectTechnique fields are filled by looking up the
 * effect entry with the same name. Subclass field initializers run before this base constructor,
 * so the containers already exist when Initialize reads them.
 */
using System;
using System.Reflection;
using Belmerio.Core;
using Microsoft.Xna.Framework.Graphics;


namespace Belmerio.Engine.Graphics {
	public class EffectWrapper : IDisposable {
		public Effect Effect;
		private string _fileName;



		public EffectTechnique CurrentTechnique {
			get { return Effect.CurrentTechnique; }
			set { Effect.CurrentTechnique = value; }
		}



		public EffectWrapper(string filename) {
			_fileName = filename;
			Effect = GlobalAccess.TheStewContentManager.Load<Effect>(filename).Clone();

			Initialize();
		}



		public virtual void Apply() {
			// Only the first pass of the current technique is applied, so multi-pass techniques
			// need their own Apply override.
			Effect.CurrentTechnique.Passes[0].Apply();
		}



		public void Dispose() {
			Effect.Dispose();
		}



		private void Initialize() {
			Type thisType = GetType();
			FieldInfo[] thisFields = thisType.GetFields();

			// Attach parameters that have been declared as fields in this class to their corresponding parameters in the actual effect.
			foreach (FieldInfo fieldInfo in thisFields) {

				Object paramsContainer = fieldInfo.GetValue(this);
				Type paramsType = paramsContainer.GetType();
				FieldInfo[] paramsFields = paramsType.GetFields();

				for (int j = 0 ; j < paramsFields.Length ; j++) {
					// Field names must match the shader's parameter and technique names exactly,
					// because the field name is the lookup key.
					if (paramsFields[j].FieldType == typeof(EffectParameter)) {
						paramsFields[j].SetValue(paramsContainer, Effect.Parameters[paramsFields[j].Name]);
					} else if (paramsFields[j].FieldType == typeof(EffectTechnique)) {
						paramsFields[j].SetValue(paramsContainer, Effect.Techniques[paramsFields[j].Name]);
					}
				}
			}

			// Starts on the effect's first technique; callers switch it through CurrentTechnique.
			CurrentTechnique = Effect.Techniques[0];
		}



	}
}
