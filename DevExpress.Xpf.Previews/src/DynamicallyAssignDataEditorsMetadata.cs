/*
 * Attaches data-type metadata to two properties of DynamicallyAssignDataEditorsData: Password gets
 * the password data type and Notes gets the multiline text type.
 */
using System.Linq.Expressions;
using DevExpress.Mvvm.DataAnnotations;

namespace DevExpress.Xpf.Previews {
    public static class DynamicallyAssignDataEditorsMetadata {
        public static void BuildMetadata(MetadataBuilder<DynamicallyAssignDataEditorsData> builder) {
            builder.Property(x => x.Password).PasswordDataType();
            builder.Property(x => x.Notes).MultilineTextDataType();
        }
    }
}
