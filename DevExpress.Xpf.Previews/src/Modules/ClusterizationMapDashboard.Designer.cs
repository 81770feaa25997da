using DevExpress.DashboardCommon;

namespace DevExpress.Xpf.Previews.Modules {
    public class ClusterizationMapDashboard : DevExpress.DashboardCommon.Dashboard {
        private System.ComponentModel.IContainer components = null;
        private DashboardObjectDataSource dataSource;
        private GeoPointMapDashboardItem geoPointMapDashboardItem1;

        public ClusterizationMapDashboard() {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            Dimension dimension1 = new Dimension();
            Dimension dimension2 = new Dimension();
            Measure measure1 = new Measure();
            DashboardLayoutGroup dashboardLayoutGroup1 = new DashboardLayoutGroup();
            DashboardLayoutItem dashboardLayoutItem1 = new DashboardLayoutItem();
            dataSource = new DevExpress.DashboardCommon.DashboardObjectDataSource();
            geoPointMapDashboardItem1 = new DevExpress.DashboardCommon.GeoPointMapDashboardItem();
            ((System.ComponentModel.ISupportInitialize)dataSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)geoPointMapDashboardItem1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dimension1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dimension2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)measure1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            // 
            // dataSource
            // 
            this.dataSource.ComponentName = "dataSource";
            this.dataSource.DataMember = "CreateForClusterization";
            this.dataSource.DataSource = typeof(DevExpress.Xpf.Previews.Data.GeoPointData);
            this.dataSource.Name = "Object Data Source 1";
            // 
            // geoPointMapDashboardItem1
            // 
            this.geoPointMapDashboardItem1.ComponentName = "geoPointMapDashboardItem1";
            dimension1.DataMember = "Latitude";
            dimension2.DataMember = "Longitude";
            measure1.DataMember = "Value";
            this.geoPointMapDashboardItem1.DataItemRepository.Clear();
            this.geoPointMapDashboardItem1.DataItemRepository.Add(dimension1, "DataItem0");
            this.geoPointMapDashboardItem1.DataItemRepository.Add(dimension2, "DataItem1");
            this.geoPointMapDashboardItem1.DataItemRepository.Add(measure1, "DataItem2");
            this.geoPointMapDashboardItem1.DataSource = this.dataSource;
            this.geoPointMapDashboardItem1.EnableClustering = true;
            this.geoPointMapDashboardItem1.InteractivityOptions.IgnoreMasterFilters = false;
            this.geoPointMapDashboardItem1.Latitude = dimension1;
            this.geoPointMapDashboardItem1.Longitude = dimension2;
            this.geoPointMapDashboardItem1.Name = "Map 1";
            this.geoPointMapDashboardItem1.ShowCaption = true;
            this.geoPointMapDashboardItem1.Value = measure1;
            this.geoPointMapDashboardItem1.Viewport.BottomLatitude = -55.61182999999996D;
            this.geoPointMapDashboardItem1.Viewport.CenterPointLatitude = 44.08908074480383D;
            this.geoPointMapDashboardItem1.Viewport.CenterPointLongitude = 1.4210854715202004E-13D;
            this.geoPointMapDashboardItem1.Viewport.LeftLongitude = -179.99999999999997D;
            this.geoPointMapDashboardItem1.Viewport.TopLatitude = 83.645130000000009D;
            // 
            // this.DataSources
            // 
            this.DataSources.AddRange(new DevExpress.DashboardCommon.IDashboardDataSource[] {
            this.dataSource});
            // 
            // this.Items
            // 
            this.Items.AddRange(new DevExpress.DashboardCommon.DashboardItem[] {
            this.geoPointMapDashboardItem1});
            dashboardLayoutItem1.DashboardItem = this.geoPointMapDashboardItem1;
            dashboardLayoutGroup1.ChildNodes.AddRange(new DevExpress.DashboardCommon.DashboardLayoutNode[] {
            dashboardLayoutItem1});
            dashboardLayoutGroup1.DashboardItem = null;
            this.LayoutRoot = dashboardLayoutGroup1;
            //
            // this.Title
            //
            this.Title.Text = "Dashboard";

            ((System.ComponentModel.ISupportInitialize)dataSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)dimension1).EndInit();
            ((System.ComponentModel.ISupportInitialize)dimension2).EndInit();
            ((System.ComponentModel.ISupportInitialize)measure1).EndInit();
            ((System.ComponentModel.ISupportInitialize)geoPointMapDashboardItem1).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
        }
        
    }
}
