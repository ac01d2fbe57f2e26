<%@ Page Language="C#" Inherits="PRINELIN.Web.Admin.Index" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>后台管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <h1>后台管理</h1>
    <p><a href="Index.aspx?action=logout">退出登录</a></p>
    <h2><a href="Shop/CategoryList.aspx">商品</a></h2>
    <ul>
        <li><a href="Shop/Model.aspx">模型</a></li>
        <li><a href="Shop/CategoryList.aspx">分类</a></li>
        <li><a href="Shop/BrandList.aspx">品牌</a></li>
        <li><a href="Shop/Spec.aspx">规格</a></li>
        <li><a href="Shop/ArticleCategory.aspx">文章分类</a></li>
        <li><a href="Shop/Article.aspx">文章</a></li>
        <li><a href="Shop/TopicList.aspx">专题</a></li>
    </ul>
    <h2><a href="Order/Default.aspx">订单</a></h2>
    <ul>
        <li><a href="Order/Main.aspx">订单列表</a></li>
        <li><a href="Order/Refund.aspx">退货</a></li>
        <li><a href="Order/Delivery.aspx">配送方式</a></li>
        <li><a href="Order/Express.aspx">快递公司</a></li>
        <li><a href="Order/Payment.aspx">支付方式</a></li>
        <li><a href="Order/Store.aspx">仓库</a></li>
        <li><a href="Order/Print.aspx">快递单模板</a></li>
    </ul>
    <h2><a href="Member/Default.aspx">会员</a></h2>
    <ul>
        <li><a href="Member/Main.aspx">会员列表</a></li>
        <li><a href="Member/Group.aspx">会员组</a></li>
        <li><a href="Member/GBook.aspx">评论</a></li>
    </ul>
    <h2><a href="Promote/Default.aspx">促销</a></h2>
    <ul>
        <li><a href="Promote/Main.aspx">促销活动</a></li>
        <li><a href="Promote/Gift.aspx">赠品</a></li>
    </ul>
    <h2><a href="Page/Default.aspx">页面</a></h2>
    <ul>
        <li><a href="Page/Main.aspx">页面管理</a></li>
        <li><a href="Page/PageArea.aspx?page=index&amp;model=0">页面区域</a></li>
        <li><a href="Page/HelpCategory.aspx">帮助分类</a></li>
        <li><a href="Page/Help.aspx">帮助</a></li>
        <li><a href="Page/Link.aspx">链接</a></li>
        <li><a href="Page/Analyze.aspx">生成模板</a></li>
        <li><a href="Page/Caches.aspx">缓存</a></li>
    </ul>
    <h2><a href="Config/Default.aspx">设置</a></h2>
    <ul>
        <li><a href="Config/Auth.aspx">权限</a></li>
        <li><a href="Config/Operator.aspx">管理员</a></li>
        <li><a href="Config/Express.aspx">快递公司</a></li>
        <li><a href="Config/Delivery.aspx">配送方式</a></li>
        <li><a href="Config/Main.aspx">支付方式</a></li>
    </ul>
    <h2>其它</h2>
    <ul>
        <li><a href="FileManager/Default.aspx?target=file">文件管理</a></li>
        <li><a href="Report/Default.aspx">报表</a></li>
        <li><a href="Tool/Default.aspx">工具</a></li>
    </ul>
    </form>
</body>
</html>
