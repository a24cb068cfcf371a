/*
 * Abstract base for the error-ellipsoid calculators: it carries a name and free-text comments and
 * declares two CalcEllipsoid overloads, one that samples a Section into a point collection and one
 * that updates existing points. XmlInclude lets XmlSerializer handle either derived type through
 * this base.
 */
namespace DraleDex.Well.Path {
    using System.Xml.Serialization;
    using System.Runtime.InteropServices;

    [XmlRoot(ElementName="EllipsoidParameters", DataType="EllipsoidParameters")]
    [XmlInclude(typeof(EllipsoidParametersPercentOfDepth))]
    [XmlInclude(typeof(EllipsoidParametersInclinometry))]
    [ComVisible(true)]
    public abstract class EllipsoidParameters: IEllipsoidParameters {
        #region mixed members
        [XmlAttribute("Name")]
        private string _name = string.Empty;
        [XmlElement("Comments")]
        private string _comments = "";
        #endregion
        #region abstract
        public abstract void CalcEllipsoid(Section path, PathPointCollection ellipsoid);
        public abstract void CalcEllipsoid(PathPointCollection ellipsoid);
        #endregion

        #region IEllipsoidParameters
        public string Name { get { return _name; } set { _name = value; } }
        public string Comments { get { return _comments; }  set { _comments = value; } }
        #endregion
    }
}
