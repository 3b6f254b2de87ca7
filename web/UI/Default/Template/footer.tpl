<p class="copyright">{$config_SiteCopyRight}</p>
</body>
</html>
